/*
 * Moves a collectible star. After it is enabled, it glides for one second from its spawn spot
 * toward a random point within radius of that spot, then drifts straight down. Once it touches the
 * ItemCheck collider it homes in on the player with growing speed. It despawns when it hits
 * BulletCheck, after calling OnItemHitPlayer, or when it enters a DeadZone-tagged collider.
 */
using UnityEngine;
using PathologicalGames;
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;
using Random = UnityEngine.Random;

public class Stars : SgkItem
{
    private const float g = 1;
    private Vector3 startPosition;
    private bool goToPlayer;
    private Vector3 bottomLeft, topRight;

    [SerializeField] private float radius = 1f;
    [SerializeField] private float speed = 0.5f;
    private Vector2 start;
    private float progress;
    private Vector2 basestartpoint, destination;
    public float timeScale = 2f;
    private bool directV = true;
    public float goToPlayerSpeed = 10f;

    /// <summary>
    /// Every enable restarts the one-second glide from the current local position and resets the
    /// homing speed to 4.
    /// </summary>
    private void OnEnable()
    {
        progress = 0;
        start = transform.localPosition;
        basestartpoint = transform.localPosition;
        PickNewRandomDestination();
        goToPlayerSpeed = 4f;
    }

    private void Start()
    {
        // Screen edges in world space, computed once from the main camera at its near clip plane.
        bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane));
        topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
    }

    void PickNewRandomDestination()
    {
        // Chosen in local space: radius 1 around (0, 2) gives a point within one unit of (0, 2).
        destination = Random.insideUnitCircle * radius + basestartpoint;
    }

    protected virtual void OnSpawned()
    {
        goToPlayer = false;
        directV = true;
        startPosition = transform.position;
    }

    public override void Despawn()
    {
        base.Despawn();
        value = 1;
    }

    /// <summary>
    /// Also catches stars already inside ItemCheck, since Enter fires only on first contact.
    /// </summary>
    protected virtual void OnTriggerStay2D(Collider2D c)
    {
        if (c.name.Equals("ItemCheck") && !goToPlayer)
        {
            goToPlayer = true;
        }
    }

    protected virtual void OnTriggerEnter2D(Collider2D c)
    {
        if (c.name.Equals("BulletCheck"))
        {
            OnItemHitPlayer();
            Despawn();
        }
        else if (c.name.Equals("ItemCheck"))
        {
            if (!goToPlayer)
            {
                goToPlayer = true;
            }
        }
        else if (c.CompareTag("DeadZone"))
        {
            Despawn();
        }
    }

    protected virtual void Update()
    {
        if (transform.position.x > topRight.x ||
            transform.position.x < bottomLeft.x)
        {
            directV = !directV;
        }
        
        if (goToPlayer)
        {
            // Speed grows by 10 units per second every second, starting from 4 after enable.
            goToPlayerSpeed += 10 * Time.deltaTime;
            if (QuickAccess.Player.transform != null)
            {
                transform.position = Vector3.MoveTowards(transform.position, QuickAccess.Player.transform.position,
                    goToPlayerSpeed * Time.deltaTime);
            }
        }
        else
        {
            progress += Time.deltaTime * 1;
            if (progress <= 1)
            {
                // Linear blend: at progress 0.25 the star sits a quarter of the way from start to
                // destination.
                transform.localPosition = destination * progress + start * (1 - progress);
            }
            else
            {
                transform.Translate(new Vector3(0f, -speed * Time.deltaTime, 0));
            }
        }
    }
}
