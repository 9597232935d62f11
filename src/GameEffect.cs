/*
 * Lets other code damage every living enemy at once and flashes a hit overlay when the player
 * loses health. Invoking the static TakeDameAllEnemy action first returns all on-screen player
 * bullets to the pool. After 0.2 seconds it applies takeDameEnemyWhenDie damage to each alive
 * enemy.
 */
using DG.Tweening;
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;
using System.Collections;
using UnityEngine;

public class GameEffect : MonoBehaviour
{
    public GameObject nhay;

    public static System.Action TakeDameAllEnemy;

    [SerializeField]
    private int takeDameEnemyWhenDie = 500;

    private void Start()
    {
        // Static delegate, so every live GameEffect instance adds its own handler and each one
        // runs on a single invoke.
        TakeDameAllEnemy += MinusHPAllEnemy;

        bool firstInit = false;
        // The first change below -1 only sets firstInit, so the overlay flashes from the second
        // such drop on. A change of exactly -1 or any gain never flashes. The overlay is not
        // restarted while it is already showing.
        QuickAccess.Player.Health.onCurrentHPChange += (hpChange) => {
            if (hpChange < -1)
            {
                if (!nhay.activeInHierarchy && firstInit) {
                    nhay.SetActive(true);
                    this.Delay(1f, () => {
                        nhay.SetActive(false);
                    });
                }
                firstInit = true;
            }
        };
    }

    private void OnDestroy()
    {
        // The static action outlives this component, so without this removal an invoke would still
        // call into a destroyed instance.
        TakeDameAllEnemy -= MinusHPAllEnemy;
    }


    void MinusHPAllEnemy()
    {

        StartCoroutine(DelayMinusHPAllEnemy());

        // The count is read once, so the loop walks indices from count-1 down to 0.
        var count = PlayerAttack.onScreenBulletList.Count;

        for (var i = count - 1; i >= 0; i--)
        {
            UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(PlayerAttack.onScreenBulletList[i].GetBullet(), false);
        }
    }

    IEnumerator DelayMinusHPAllEnemy()
    {
        yield return new WaitForSeconds(0.2f);
        var count = LevelManager.aliveEnemy.Count;

        for (var i = count - 1; i >= 0; i--)
        {
            LevelManager.aliveEnemy[i].OnTakeDamage(takeDameEnemyWhenDie);
        }
    }
}
