/*
 * Laser player attack. Three seconds after start it leaves only weapons 1 and 3 active. Its skill
 * damage comes from the bullet-damage upgrade level, fixed at 8 in the Demo scene. On skill use it
 * hits every living enemy and returns all on-screen player bullets to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenveZa.QuickAccess;
using ZenveZa;

public class PlayerAttackLaser : APlayerAttack
{
    public GameObject[] weaponSystem;

    public override bool LockShot
    {
        get => base.LockShot;
        set => base.LockShot = value;
    }

    public override int BulletLevel
    {
        get => base.BulletLevel;
        set => base.BulletLevel = value;
    }

    public bool isLock;

    public int skillPower;

    void Start()
    {
        BulletLevel = 0;
        StartCoroutine(Wait());

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Demo")
        {
            skillPower = 8;
        }
        else
        {
            var level = Elite.Data.UpgradePlayer.GetIndexLevelOfUpgrade(Elite.Data.UpgradeKind.BulletDamage);
            skillPower = UpgradeBulletDamageSheet.Get(level).skillDamage;
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3);

        for (int i = 0; i < weaponSystem.Length; i++)
        {
            if (i == 1 || i == 3)
                weaponSystem[i].SetActive(true);
            else
                weaponSystem[i].SetActive(false);
        }
    }

    public override void UseSkill(int damage = 500)
    {
        base.UseSkill(damage);

        // The damage argument goes only to the base call; enemies take skillPower. Both loops run
        // backwards so they stay valid if an entry is removed from its list during the call.
        for (int i = LevelManager.aliveEnemy.Count - 1; i >= 0; i--)
        {
            LevelManager.aliveEnemy[i].OnTakeDamage(skillPower);
        }

        for (int i = PlayerAttack.onScreenBulletList.Count - 1; i >= 0; i--)
        {
            UbhSingletonMonoBehavior<UbhObjectPool>.instance.ReleaseBullet(PlayerAttack.onScreenBulletList[i].GetBullet(), false);
        }
    }
}
