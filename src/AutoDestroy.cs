/*
 * Destroys its GameObject destroyTime seconds after Start runs.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float destroyTime = 5.0f;

    void Start()
    {
        Destroy(gameObject, destroyTime);
    }
}
