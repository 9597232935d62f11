/*
 * Copies the inspector speed into the static DecorationBehavior.speed on Awake, and forwards each
 * collider to its DecorationBehavior component's methods.
 */
using UnityEngine;

public class DecorationManager : MonoBehaviour
{
    public float speed = 10f;

    void Awake()
    {
        DecorationBehavior.speed = speed;
    }

    public void ActiveDecoration(Collider2D other)
    {
        other.GetComponent<DecorationBehavior>().ActiveDecor();
    }

    public void DeactiveDecoration(Collider2D other)
    {
        other.GetComponent<DecorationBehavior>().DestroyDecorMaster();
    }
}
