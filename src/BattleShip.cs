/*
 * Runs a large enemy body that keeps a list of GunShip turrets. Each gun adds itself to allGun on
 * Restart, removes itself on Die and then calls CheckDie. Once the list empties and
 * DieWhenAllGunDie is set, Update starts drifting the body down. A boss also clears bullets,
 * counts quest and achievement progress, plays staged explosions and dies after DieDelay. Fire
 * effects from HienChay are kept in listChay and returned to the pool on Restart and Die. For
 * isTauNgam ships the guns start hidden and DieAllGun fires when the last gun is gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elite.Data;
using PathologicalGames;
using ZenveZa;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleShip : BaseBoss1943
{
    [HideInInspector] public List<GunShip> allGun;

    public bool DieWhenAllGunDie;
    public bool VoHanMau;
    public bool IsBoss;
    public GameObject Warning;
    private List<Transform> listChay;
    protected Transform thisTrans;
    public Transform[] point;

    [Header("Danh Cho Enemy Tau Ngam")] [SerializeField]
    private bool isTauNgam;

    public Action DieAllGun; // cho tau ngễm

    public float DieDelay = 2f;

    private void OnEnable()
    {
        StartCoroutine(WaitWarning());
    }

    /// <summary>
    /// Waits until the end of the frame before hiding guns or warning, so it acts on the guns in
    /// allGun at that point rather than at the moment of enabling.
    /// </summary>
    IEnumerator WaitWarning()
    {
        yield return new WaitForEndOfFrame();
        if (isTauNgam)
        {
            for (int i = 0; i < allGun.Count; i++)
            {
                allGun[i].gameObject.SetActive(false);
            }
        }

        if (IsBoss)
        {
            PoolManager.Pools["ItemPool"].Spawn(Warning, new Vector2(0, 4), Quaternion.identity);
            SoundBase._instance.PlayOne(SoundBase._instance.WarningBossShip, 1f);
        }
    }

    private void Start()
    {
        thisTrans = transform;
    }

    private void Update()
    {
        if (DieWhenAllGunDie && allGun.Count <= 0)
        {
            // This is scheduled again on every frame the condition holds, and each callback moves
            // the body once by that frame's step, so the drift starts about two seconds late and
            // continues while the list stays empty.
            ZenveZa.ExtensionMethods.Delay(this, 2, () => thisTrans.Translate(Vector2.down * 2 * Time.deltaTime));
        }
    }

    public override void Restart()
    {
        // listChay is only created here, so Restart must have run before HienChay or Die, which
        // both use it.
        if (listChay == null) listChay = new List<Transform>();
        else
        {
            foreach (Transform chay in listChay)
            {
                if (PoolManager.Pools["ExplosionPool"].IsSpawned(chay)) PoolManager.Pools["ExplosionPool"].Despawn((chay));
            }

            listChay.Clear();
        }

        base.Restart();
        LevelManager.aliveEnemy.Remove(this);
        LevelManagerCore.enemySpawned.Remove(ID);
        if (VoHanMau)
        {
            // Set after base.Restart so it overrides the reset HP. Damage then practically never
            // kills the ship, which leaves the gun-based path and DieBattleShip as ways to end it.
            currentHP = Int32.MaxValue;
        }
    }

    public void DieBattleShip()
    {
        Die(EnemyKilledBy.DeadZone);
    }

    public void HienChay(int index, Vector2 offsetToBody, Transform chayPrefab)
    {
        // Parenting the effect to thisTrans makes it follow the body until it is despawned.
        listChay.Add(PoolManager.Pools["ExplosionPool"].Spawn(chayPrefab, thisTrans.position + (Vector3)offsetToBody,
            thisTrans.rotation, thisTrans));
    }

    public virtual void CheckDie()
    {
        if (DieWhenAllGunDie && allGun.Count <= 0 && IsBoss)
        {
            M_SplineMove.Stop();
            // xoa het dan
            for (int i = PlayerAttack.onScreenBulletList.Count - 1; i >= 0; i--)
            {
                UbhSingletonMonoBehavior<UbhObjectPool>.instance
                    .ReleaseBullet(PlayerAttack.onScreenBulletList[i].GetBullet(), false);
            }

            if (SceneManager.GetActiveScene().name.Contains("Level"))
            {
                PersistentSingleton<DailyQuestHandler>.Instance.PlusQuest(1, DailyQuestType.DestroyBosses);
                PersistentSingleton<AchievementHandler>.Instance.PlusAchievement(AchievementType.DestroyBosses, 1);
            }

            StartCoroutine(AnimationUI());
            // With the default DieDelay of 2 seconds, Die runs after AnimationUI's 0.8-second
            // sequence has finished.
            ZenveZa.ExtensionMethods.Delay(this, DieDelay, () => Die(EnemyKilledBy.Player));
        }

        // Separate from the boss branch, so a ship that is both a boss and isTauNgam runs both.
        if (isTauNgam && allGun.Count <= 0)
        {
            DieAllGun();
        }
    }

    private IEnumerator AnimationUI()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.ExploseBoss, 0.15f);
        // point needs at least three entries, indexed 0 to 2.
        PoolManager.Pools["ExplosionPool"].Spawn(dieExplosion, point[0].position, Quaternion.identity);
        yield return new WaitForSeconds(0.3f);
        PoolManager.Pools["ExplosionPool"].Spawn(dieExplosion, point[1].position, Quaternion.identity);
        yield return new WaitForSeconds(0.5f);
        SoundBase._instance.PlayOne(SoundBase._instance.ExploseBoss, 0.3f);
        PoolManager.Pools["ExplosionPool"].Spawn(dieExplosion, point[2].position, Quaternion.identity);
    }

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        foreach (Transform chay in listChay)
        {
            if (PoolManager.Pools["ExplosionPool"].IsSpawned(chay))
                PoolManager.Pools["ExplosionPool"].Despawn(chay, Const.ExplosionPoolTransform);
        }

        base.Die(type);
    }
}
