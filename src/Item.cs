/*
 * Pooled falling pickup that cycles through the SgkItem entries in listItem as player bullets hit
 * it. Each counted hit pauses the fall, nudges it upward and shrinks the radial fill on vongtrong;
 * after numberBulletToChangeItem hits it moves to the next entry. Touching the collider named
 * BulletCheck applies the current entry through OnItemHitPlayer and returns the object to
 * ItemPool, as does reaching a DeadZone.
 */
using DG.Tweening;
using PathologicalGames;
using Sirenix.OdinInspector;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public float speed;
    public int numberBulletToChangeItem;
    [DisplayAsString]
    public int countBullet;
    private bool onCooldown;

    private string playerBulletTag = "PlayerBullet";
    public float cooldownTime = 0.1f;
    string bulletCheckTag = "BulletCheck";


    [DisplayAsString]
    [ShowInInspector]
    private int currentItem;

    public Animator animator;
    public Image vongtrong;

    public SgkItem[] listItem;

    private Transform thisTrans;
    private bool isDespawn;

    const float maxAlpha = 1;
    const float minAlpha = 0.5f;

    private void Awake()
    {
        thisTrans = transform;
    }

    private void OnEnable()
    {
        // Each spawn restarts the hit count and picks a random starting entry in the range 0 to
        // Length minus 1.
        countBullet = numberBulletToChangeItem;
        ChangeItem(Random.Range(0, listItem.Length));
    }

    void ChangeItem(int itemIndex)
    {
        currentItem = itemIndex;
        // Wraps past the last entry, so with three entries, index 3 becomes 0.
        if (currentItem == listItem.Length)
        {
            currentItem = 0;
        }
        animator.SetInteger("Index", currentItem);
        ChangeProgressBar(1);
    }

    void Update()
    {
        if (!onCooldown)
        {
            thisTrans.Translate(Vector2.down * Time.deltaTime * speed);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!onCooldown && col.CompareTag(playerBulletTag))
        {
            countBullet--;

            // While onCooldown is true, further bullets aren't counted and Update stops the fall;
            // the tween clears it after cooldownTime.
            onCooldown = true;
            thisTrans.DOMove(thisTrans.position + 0.1f * Vector3.up, cooldownTime).OnComplete(() => onCooldown = false);
            // With numberBulletToChangeItem 5, two hits leave countBullet 3 and a fill of 0.6.
            ChangeProgressBar((float)countBullet / (float)numberBulletToChangeItem);
            if (countBullet == 0)
            {
                countBullet = numberBulletToChangeItem;
                ChangeItem(currentItem + 1);
            }
        }
        // Compared against the collider's name, not its tag, and checked independently of the
        // bullet branch above.
        if (col.name == bulletCheckTag)
        {
            SoundBase._instance.PlayOne(SoundBase._instance.Item, 0.4f);
            listItem[currentItem].OnItemHitPlayer();
            Despawn();
        }
        if (col.CompareTag("DeadZone"))
        {
            Despawn();
        }
    }

    void OnDisable()
    {
        ChangeProgressBar(1);
    }

    public virtual void Despawn()
    {
        // The spawned check keeps a second trigger in the same frame from despawning twice.
        if (PoolManager.Pools["ItemPool"].IsSpawned(thisTrans))
        {
            currentItem = 0;
            PoolManager.Pools["ItemPool"].Despawn(thisTrans);
        }
    }

    void ChangeProgressBar(float progress)
    {
        // Clamps progress into 0 to 1 before assigning the fill.
        if (progress < 0)
        {
            progress = 0;
        }
        if (progress > 1)
        {
            progress = 1;
        }
        vongtrong.fillAmount = progress;
    }
}
