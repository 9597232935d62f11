/*
 * Gives an enemy one-step public actions: fire animator triggers, change or pause spline speed,
 * toggle its polygon collider, switch sorting order and tag, drop gold, spawn pooled items and
 * die. Damage handling comes from BaseEnemy1943. thisTrans is cached in Awake, so the
 * position-based actions work from the first frame.
 */
using Elite.Data;
using PathologicalGames;
using ZenveZa;
using UnityEngine;

public class DragonFly : BaseEnemy1943
{
    public Animator anim;

    public PolygonCollider2D box;
    public SpriteRenderer sprite;

    private Transform thisTrans;

    private void Awake()
    {
        thisTrans = transform;
    }

    public void SetAnim(string _anim)
    {
        anim.SetTrigger(_anim);
    }

    public void SetSpeed(float speed)
    {
        M_SplineMove.ChangeSpeed(speed);
    }

    public void SetAnimSubMain(string _anim)
    {
        anim.SetTrigger(_anim);
    }

    public void ShowBox()
    {
        if (!box.enabled)
        {
            box.enabled = true;
        }
    }
    public void HideBox()
    {
        if (box.enabled)
        {
            box.enabled = false;
        }
    }

    /// <summary>
    /// Order 9 draws it below the order 15 that SetBoxLayer sets, and the collider stays off until
    /// that call.
    /// </summary>
    public void SetStartBoxLayer()
    {
        if (box != null)
        {
            box.enabled = false;
        }

        if (sprite != null)
        {
            sprite.sortingOrder = 9;
        }
    }

    public void SetBoxLayer()
    {
        if (box != null)
        {
            box.enabled = true;
        }

        if (sprite != null)
        {
            sprite.sortingOrder = 15;
            // The tag changes only when sprite is assigned, because it sits inside that null
            // check.
            gameObject.tag = "Enemy";
        }
    }
    
    /// <summary>
    /// Star is ignored; gold drops at the current position with the Enemy dropper type.
    /// </summary>
    public void DropStar(GameObject Star)
    {
        PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position,DropGoldHandler.ObjectDropper.Enemy);
    }
    public void DropRandomStar()
    {
        PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position, DropGoldHandler.ObjectDropper.Enemy);
    }

    public void SetMiniBossDie(GameObject MiniBossDie)
    {
        // Dies through DeadZone only while still alive, which avoids a second Die call. The
        // MiniBossDie prefab spawns 0.64 units to the right either way.
        if (currentHP>0)
        {
            currentHP = 0;
            Die(EnemyKilledBy.DeadZone);
        }
        if (MiniBossDie!=null)
        {
            PoolManager.Pools["EnemyPool"].Spawn(MiniBossDie, transform.position+new Vector3(0.64f,0,0), Quaternion.identity);
        }

    }
    

    public void TimePause(float timer)
    {
        M_SplineMove.Pause(timer);
    }

    public void DieEnemy()
    {
        Die(EnemyKilledBy.Player);
    }

    public void DropItem(GameObject Item)
    {
        PoolManager.Pools["ItemPool"].Spawn(Item, thisTrans.position, Quaternion.identity);
    }

    public void EnemyBombTakeDame()
    {
        GameEffect.TakeDameAllEnemy.Invoke();
    }

    public void EnemyBomShoot(UbhShotCtrl ubhShotCtrl)
    {
        ubhShotCtrl.StartShotRoutine();
    }
}
