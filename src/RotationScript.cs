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

        // Rotates about local Z by 6 degrees a second per rotation a minute, times frame time, so
        // the same setting keeps the same speed at any frame rate.
        transformCached.Rotate(0f, 0f, 6f * rotationsPerMinute * Time.deltaTime, Space.Self);
    }
}
