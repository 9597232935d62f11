/*
 * Scrolls a looping background leftward through rigidbody velocity, and teleports it ahead once it
 * passes a threshold derived from the collider width.
 */
using UnityEngine;

public class RepeatWarningBoss : MonoBehaviour
{
    public BoxCollider2D groundCollider;
    private float groundHorizontalLength;
    public Rigidbody2D rb2d;
    public float saiso = 1.7f;
    public float speed;

    private Transform thisTrans;

    private void Awake()
    {
        groundHorizontalLength = groundCollider.size.x;
        thisTrans = transform;
    }

    void Update()
    {
        rb2d.velocity = new Vector2(-speed, 0);
        if (thisTrans.position.x < -(groundHorizontalLength * saiso))
        {
            RepositionBackground();
        }
    }

    private void RepositionBackground()
    {
        // With size.x 10 and saiso 1.7, crossing x = -17 shifts the object right by 34, to about
        // 17.
        Vector2 groundOffSet = new Vector2(groundHorizontalLength * saiso * 2, 0);
        thisTrans.position = (Vector2)(thisTrans.position) + groundOffSet;
    }
}
