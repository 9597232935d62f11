using UnityEngine;

public class RotationScript : MonoBehaviour
{
    public bool randomRotationEnabled;

    public float rotationsPerMinuteMax;

    public bool rotationEnabled;

    public float rotationsPerMinute;

    Transform transformCached;

    void Start()
    {
        transformCached = transform;

        if (randomRotationEnabled == true)
        {
            // The inspector value acts as the lower bound and is overwritten once, so the random
            // speed is chosen only at start.
            rotationsPerMinute = Random.Range(rotationsPerMinute, rotationsPerMinuteMax);
        }
    }

    void Update()
    {
        if (rotationEnabled == false)
        {
            return;
        }

        // Rotates about local Z by the value times frame time, so the same setting keeps the same
        // speed at any frame rate.
        transformCached.Rotate(0f, 0f, rotationsPerMinute * Time.deltaTime, Space.Self);
    }
}
