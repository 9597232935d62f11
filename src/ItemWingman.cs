/*
 * Pooled pickup that falls at speed units per second. When it meets the collider named ItemCheck
 * it plays the item sound, calls the inherited OnItemHitPlayer and returns to ItemPool; at a
 * DeadZone it only returns to the pool.
 */
using UnityEngine;
using PathologicalGames;
using ZenveZa;

public class ItemWingman : SgkItem
{
    public float speed;
    private Transform thisTrans;
    // Start is called before the first frame update
    void Start()
    {
        thisTrans = transform;
    }

    private void Update()
    {
        thisTrans.Translate(Vector2.down * Time.deltaTime * speed);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name.Equals("ItemCheck"))
        {
            SoundBase._instance.PlayOne(SoundBase._instance.Item, 0.4f);
            OnItemHitPlayer();
            // The spawned check avoids despawning an object the pool no longer lists.
            if (PoolManager.Pools["ItemPool"].IsSpawned(thisTrans))
            {
                PoolManager.Pools["ItemPool"].Despawn(thisTrans);
            }
        }
        else if (col.CompareTag("DeadZone"))
        {
            if (PoolManager.Pools["ItemPool"].IsSpawned(thisTrans))
            {
                PoolManager.Pools["ItemPool"].Despawn(thisTrans);
            }
        }

    }
}
