/*
 * Slides a warning marker horizontally toward the player's X at speed units per second. On each
 * enable it starts a timer that fires the animator trigger after 3 seconds and returns the object
 * to ItemPool 2.1 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;

public class WarningBomb : MonoBehaviour
{
    [SerializeField] private float speed = 1.0f;
    public Animator anim;
    private const string SpeedUp = "warningbomb";
    Vector3 followXonly;

    private void OnEnable()
    {
        StartCoroutine(WaitDestroy());
    }

    private void Update()
    {
        if (QuickAccess.Player.transform)
        {
            followXonly = new Vector3(QuickAccess.Player.transform.position.x, transform.position.y, transform.position.z);
            transform.position = Vector3.MoveTowards(transform.position, followXonly, speed * Time.deltaTime);
        }
    }

    IEnumerator WaitDestroy()
    {
        yield return new WaitForSeconds(3f);
        anim.SetTrigger(SpeedUp);
        yield return new WaitForSeconds(2.1f);

        // Checked first, so a marker already despawned elsewhere is not returned to the pool
        // twice.
        if (PoolManager.Pools["ItemPool"].IsSpawned(this.transform))
        {
            PoolManager.Pools["ItemPool"].Despawn(this.transform);
        }
    }
}
