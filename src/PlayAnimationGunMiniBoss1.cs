/*
 * For the main enemy, fires the shoot animation trigger half a second before the shot controller's
 * start delay ends, then repeats at the period of its first shot's after-delay.
 */
using UnityEngine;

public class PlayAnimationGunMiniBoss1 : MonoBehaviour
{
    public Animator anim;
    public bool isEnemyMain;

    public UbhShotCtrl ubhShotCtrl;

    private void OnEnable()
    {
        if (isEnemyMain)
        {
            InvokeRepeating("Shoot", ubhShotCtrl.m_startOnAwakeDelay - 0.5f, ubhShotCtrl.m_shotList[0].m_afterDelay);
        }
    }

    private void OnDisable()
    {
        if (isEnemyMain)
        {
            CancelInvoke("Shoot");
        }
    }

    public void Shoot()
    {
        anim.SetTrigger("shoot");
    }
}
