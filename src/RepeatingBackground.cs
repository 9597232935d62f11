/*
 * Scrolls a background down with a fixed Rigidbody2D velocity and jumps it up once it falls below
 * the threshold. For example, with a collider height of 10 and saiso 1.7, the jump happens below y
 * = -17 and moves it up by 34.
 */
using UnityEngine;

public class RepeatingBackground : MonoBehaviour
{
    public BoxCollider2D groundCollider;
    private float groundVerticalLength;
    private Rigidbody2D rb2d;
    public float saiso = 1.7f;
    public float speed;
    private Transform thisTrans;

    private void Awake()
    {
        groundVerticalLength = groundCollider.size.y;
        thisTrans = transform;
    }

    private void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();

        // speed is read only here, so later changes to it have no effect.
        _cachedV2Speed = new Vector2(0, -speed);
    }

    private Vector2 _cachedV2Speed;

    private void Update()
    {
        rb2d.velocity = _cachedV2Speed;
        if (thisTrans.position.y < -groundVerticalLength * saiso)
        {
            RepositionBackground();
        }
    }

    private void RepositionBackground()
    {
        var groundOffSet = new Vector2(0, groundVerticalLength * saiso * 2);
        thisTrans.position = (Vector2)thisTrans.position + groundOffSet;
    }
}
