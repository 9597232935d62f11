/*
 * Clears the trail on every enable so a reactivated object shows no stale streak.
 */
using UnityEngine;

public class RestartTrail : MonoBehaviour
{
    TrailRenderer trail;
    void Awake()
    {
        trail = GetComponent<TrailRenderer>();
    }

    void OnEnable()
    {
        trail.Clear();
    }
}
