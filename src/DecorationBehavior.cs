using UnityEngine;

/// <summary>
/// A background decoration: still until it enters the manager's zone, then moving down at the
/// shared speed; leaving the zone destroys it.
/// </summary>
public class DecorationBehavior : MonoBehaviour
{
    public static float speed;

    private bool _active;

    public void ActiveDecor()
    {
        _active = true;
    }

    public void DestroyDecorMaster()
    {
        Destroy(gameObject);
    }

    private void Update()
    {
        if (_active)
        {
            transform.Translate(Vector3.down * speed * Time.deltaTime);
        }
    }
}
