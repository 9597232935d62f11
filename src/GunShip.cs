/*
 * Makes a turret follow a BattleShip body by recomputing its position from offsetToBody in the
 * body's local space every frame. It can also turn toward the player. Restart resets its angle to
 * goc degrees about Z, starts firing unless isPartTauNgam, and adds it to the body's allGun. Die
 * removes it, leaves a fire effect and asks the body to CheckDie.
 */
using ZenveZa;
using QuickAccess = ZenveZa.QuickAccess;
using UnityEngine;

public class GunShip : BaseEnemy1943
{
    [HideInInspector] public BattleShip battleshipBody;

    [HideInInspector] public Vector2 offsetToBody;

    public Transform chayPrefab;

    public int goc;

    public UbhShotCtrl _shotCtrl;
    protected Transform thisTrans;
    public bool isPartTauNgam;

    public bool LookAtPlayer = true;
    public float turn = 2.5f;

    void Start()
    {
        thisTrans = transform;
        if (LookAtPlayer)
        {
            // Aims every 0.03 seconds, starting one second after Start.
            InvokeRepeating("CheckPlayer", 1, 0.03f);
        }
    }

    void Update()
    {
        thisTrans.position = battleshipBody.transform.TransformPoint(offsetToBody);
    }

    private void CheckPlayer()
    {
        if (QuickAccess.Player.transform)
        {
            Quaternion thisQuaternion =
                Quaternion.LookRotation(QuickAccess.Player.transform.position - thisTrans.position,
                    Vector3.forward);
            // Zeroing x and y keeps only the quaternion's z part before the Slerp, so the turret
            // only turns in the 2D plane.
            thisQuaternion.x = 0;
            thisQuaternion.y = 0;
            // Each call covers the fraction Time.deltaTime times turn of the remaining angle. At
            // 60 fps with turn 2.5 that is about 0.042 per call.
            thisTrans.rotation = Quaternion.Slerp(thisTrans.rotation, thisQuaternion, Time.deltaTime * turn);
        }
    }

    public override void Restart()
    {
        base.Restart();
        transform.rotation = Quaternion.AngleAxis(goc, Vector3.forward);
        if (_shotCtrl != null && !isPartTauNgam) _shotCtrl.StartShotRoutine();
        battleshipBody.allGun.Add(this);
    }

    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        base.Die(type);
        // Removal must come before CheckDie so the last gun to die leaves a count of zero.
        battleshipBody.allGun.Remove(this);
        if (chayPrefab != null)
        {
            battleshipBody.HienChay(index, offsetToBody, chayPrefab);
        }

        battleshipBody.CheckDie();
    }

    public void DropStar(GameObject Star)
    {
        PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position, DropGoldHandler.ObjectDropper.Enemy);
    }
    
    public void DieGunShip()
    {
        Die(EnemyKilledBy.Player);
    }
}
