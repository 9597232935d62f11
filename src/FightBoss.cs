/*
 * Runs a timed boss fight. Start resets the shared damage total, shows a warning, and schedules
 * repeating star rewards and item drops. OnTakeDamage lowers HP, adds to the static EndBoss total
 * reported through OnBossTakeDamage, and adds to dame, which RewardFightBoss turns into stars
 * through DropGold and then clears. After about 125 seconds WaitWarning ends the fight: it raises
 * checkEndFightBoss to stop further rewards, moves the boss up and kills it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Firebase.Analytics;
using PathologicalGames;
using ZenveZa;
using UnityEngine;

public class FightBoss : BaseEnemy
{
    public GameObject Star, Warning;
    public PolygonCollider2D box;
    private Transform thisTrans;

    #region Setting

    [SerializeField] private float timeLoopDropItem = 15;

    [SerializeField] private float timeStartLoopItem = 20;

    [SerializeField] private float timeLoopDropStar = 15;

    [SerializeField] private float timeStartLoopStar = 20;

    #endregion

    #region DropItem

    public GameObject[] TypeItem;

    #endregion

    #region Setting

    private bool checkEndFightBoss;

    #endregion
    public static System.Action<int> OnBossTakeDamage;
    
    void Start()
    {
        EndBoss.takeDameBoss = 0;
        thisTrans = transform;
        StartCoroutine(WaitWarning());
        // Method names are passed as strings, so renaming RewardFightBoss or DropItem stops these
        // repeats without an error. DropItem keeps repeating even after checkEndFightBoss is set.
        InvokeRepeating("RewardFightBoss", timeStartLoopStar, timeLoopDropStar);
        InvokeRepeating("DropItem", timeStartLoopItem, timeLoopDropItem);
    }
    
    IEnumerator WaitWarning()
    {
        yield return new WaitForSeconds(2);
        PoolManager.Pools["ItemPool"].Spawn(Warning, new Vector2(0, 4), Quaternion.identity);
        yield return new WaitForSeconds(123f);
        checkEndFightBoss = true;
        M_SplineMove.Stop();
        transform.DOMove(new Vector3(0, 10, 0), 2).OnComplete(() =>
        {
            Die(EnemyKilledBy.Player);
        });
    }

    #region RewardFightBoss

    /// <summary>
    /// Damage taken since the last reward tick; RewardFightBoss resets it after each drop.
    /// </summary>
    private int dame;

    public void RewardFightBoss()
    {
        if (checkEndFightBoss == false)
        {
            DropGold();
            dame = 0;
            if (EventInit.IsInitialized)
            {
                PersistentSingleton<EventInit>.Instance.BossDropOutItem(thisTrans.position);
            }
        }
    }
    SgkItem _star;
    Transform _trans;

    private void DropGold()
    {
        // One star per 100 damage, rounded down. Below 2 (under 200 damage) one star still drops,
        // and 2 to 40 drop that many. Above 40, twenty plain stars drop plus fewer stars carrying
        // a multiplied value: for dame 10000, number is 100, remaining 80, multiplier 3, so 26
        // extra stars each get value 3.
        int number = (int)(dame * 0.01f);
        if (number < 2)
        {
            PoolManager.Pools["ItemPool"].Spawn(Star, thisTrans.position, Quaternion.identity);
        }
        else if (number > 40)
        {
            int limit = 20;
            for (int i = 0; i < limit; i++)
            {
                PoolManager.Pools["ItemPool"].Spawn(Star, thisTrans.position, Quaternion.identity);
            }

            // Calculate the number of stars to spawn, factoring in the multiplier for the remaining
            int remaining = number - limit; // Remaining stars to calculate with multiplier
            int multiplier = (remaining / 40) + 1; // Determine multiplier based on remaining
            int starsToSpawn = remaining / multiplier; // Number of stars to spawn with multiplier

            War.Logger.Log("Multiply is: " + multiplier + " with number other left to drop: "+ starsToSpawn );
            for (int i = 0; i < starsToSpawn; i++)
            {
                _trans = PoolManager.Pools["ItemPool"].Spawn(Star, thisTrans.position, Quaternion.identity);
                _star = _trans.GetComponent<SgkItem>();
                if (_star)
                {
                    _star.value = multiplier;
                }
            }
        }
        else
        {
            for (var i = 0; i < number; i++)
            {
                PoolManager.Pools["ItemPool"].Spawn(Star, thisTrans.position, Quaternion.identity);
            }
        }
    }

    #endregion

    #region DropItem

    public void DropItem()
    {
        PoolManager.Pools["ItemPool"].Spawn(TypeItem[Random.Range(0, TypeItem.Length)], thisTrans.position,
            Quaternion.identity);
    }

    #endregion

    public void SetSpeed(float speed)
    {
        M_SplineMove.ChangeSpeed(speed);
        // SetSpeed also enables the collider, so if the collider starts disabled, calling this is
        // what makes the boss hittable.
        box.enabled = true;
    }
    
    public override void OnTakeDamage(int damage)
    {
        currentHP -= damage;
        EndBoss.takeDameBoss += damage;
        // Listeners get the running total for the whole fight, not the damage from this hit.
        OnBossTakeDamage?.Invoke(EndBoss.takeDameBoss);
        dame += damage;
        if (currentHP <= 0)
        {
            Die(EnemyKilledBy.Player);
            SoundBase._instance.PlayOne(SoundBase._instance.Explose, 0.2f);
        }
        else
        {
            SoundBase._instance.PlayOne(SoundBase._instance.vacham, 0.2f);
        }
    }
}
