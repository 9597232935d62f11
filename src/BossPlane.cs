/*
 * Drives a boss that, on each enable, refills HP, shows a pooled warning, reveals the boss bar and
 * drops random pooled items on a timer until disabled. Each PlayerBullet trigger refreshes the bar
 * from currentHP. At zero HP it hides the bar and releases on-screen player bullets, and in scenes
 * whose name contains "Level" it credits the boss quest and achievement. The other public methods
 * forward to the spline mover, the collider and the gold dropper.
 */
using System.Collections;
using System.Collections.Generic;
using Elite.Data;
using PathologicalGames;
using ZenveZa;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BossPlane : BattleShip
{
    /// <summary>
    /// Runs on each enable, so HP is refilled and the item drop restarted every time. The warning
    /// appears at the end of the frame and the boss bar after 4 s.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(WaitWarning());
        // The first drop comes after timeStartLoop seconds, then one every timeLoopDropItem
        // seconds: 10 s, 25 s, 40 s with the defaults. OnDisable cancels it, so re-enabling does
        // not stack timers.
        InvokeRepeating("DropItem", timeStartLoop, timeLoopDropItem);

        StartCoroutine(Wait());
        currentHP = maxHP;
    }

    private IEnumerator WaitWarning()
    {
        yield return new WaitForEndOfFrame();
        PoolManager.Pools["ItemPool"].Spawn(Warning, new Vector2(0,4), Quaternion.identity);
    }

    private void OnDisable()
    {
        CancelInvoke("DropItem");
    }

    [SerializeField] private float timeLoopDropItem = 15f;

    [SerializeField] private float timeStartLoop = 10f;
    
    void Start()
    {
        
        thisTrans = transform;

        if (SgkSingleton<PoolCloud>.Instance)
        {
            SgkSingleton<PoolCloud>.Instance.onStop = true;
        }
    }

    IEnumerator Wait()
    {
        
        yield return new WaitForSeconds(4);
        SgkSingleton<UIManager>.Instance.BarBoss.gameObject.SetActive(true);
    }
    
    public void DescreaseHealth()
    {
        // Reads currentHP without changing it. The float casts avoid integer division, so 250 of
        // 1000 gives 0.25 instead of 0.
        SgkSingleton<UIManager>.Instance.HpBarBoss.fillAmount = ((float)currentHP / (float)maxHP);
       
        if (currentHP <= 0)
        {
            SgkSingleton<UIManager>.Instance.BarBoss.gameObject.SetActive(false);
           
            // Walks from the end so the remaining indices stay valid if releasing a bullet removes
            // it from the list.
            for (int i = PlayerAttack.onScreenBulletList.Count - 1; i >= 0; i--)
            {
                UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(PlayerAttack.onScreenBulletList[i].GetBullet(), false);
            }
            
            if (SceneManager.GetActiveScene().name.Contains("Level"))
            {
                PersistentSingleton<DailyQuestHandler>.Instance.PlusQuest(1, DailyQuestType.DestroyBosses);
                PersistentSingleton<AchievementHandler>.Instance.PlusAchievement(AchievementType.DestroyBosses,1);
            }
        }
    }

    public GameObject[] TypeItem;

    public void SetSpeed(float speed)
    {
        M_SplineMove.ChangeSpeed(speed);
    }

    public CircleCollider2D box;
    public void SetBox()
    {
        box.enabled = true;
    }

    public void DropItem()
    {
        // Integer Random.Range excludes its upper bound, so every index of TypeItem can be picked.
        // TypeItem must not be empty.
        PoolManager.Pools["ItemPool"].Spawn(TypeItem[Random.Range(0, TypeItem.Length)], thisTrans.position, Quaternion.identity);
    }
    
    
    public void StopPath()
    {
        M_SplineMove.Pause(0);
    }

    public void DropStar()
    {
        PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position, DropGoldHandler.ObjectDropper.Boss);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "PlayerBullet")
        {
            DescreaseHealth();
        }
    }
}
