/*
 * Animates a ship by its sideways movement each frame. Other scripts or animation events can use
 * it to start enemy waves, drop gold at its position and spawn a death object beside it.
 */
using UnityEngine;
using PathologicalGames;
using ZenveZa;
using ZenveZa.Demo;

public class PlaneFather : BattleShip
{
    private Vector2 lastPos;
    public Animator anim;
    private const string Right = "Right";
    private const string Left = "Left";
    private const string Fly = "Fly";

    void Start()
    {
        thisTrans = transform;
    }

    void Update()
    {
        // With no Animator assigned the frame is skipped, and lastPos is not updated.
        if (anim == null) return;

        if (thisTrans.position.x - lastPos.x > 0)
        {
            anim.Play(Right);
        }
        else if (thisTrans.position.x - lastPos.x < 0)
        {
            anim.Play(Left);
        }
        else
        {
            anim.Play(Fly);
        }

        lastPos = thisTrans.position;
    }

    public void SpawnEnemy()
    {
        // FreeWave is checked only once here; the repeating callback reads the instance again
        // every 3 seconds.
        if (SgkSingleton<FreeWave>.Instance)
        {
            this.DoActionEveryTime(3f, () => { SgkSingleton<FreeWave>.Instance.StartTurn("FreeTurn1", thisTrans); });
        }
        else
        {
            War.Logger.LogError("--------- FreeWave is f*cking NULL ----------");
        }
    }

    public void DropStar(GameObject Star)
    {
        PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position,
            DropGoldHandler.ObjectDropper.Enemy);
    }

    public void DropRandomStar()
    {
        PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position,
            DropGoldHandler.ObjectDropper.Enemy);
    }

    public void SetObjectDie(GameObject MiniBossDie)
    {
        if (MiniBossDie != null)
        {
            // The death object appears 0.64 units to the right of the ship.
            PoolManager.Pools["EnemyPool"].Spawn(MiniBossDie, transform.position + new Vector3(0.64f,0,0),
                Quaternion.identity);
        }
    }
}
