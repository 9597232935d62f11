/*
 * Once per second, polls Player.Attack.LockShot and turns auto-fire off on both assigned weapons
 * while it is set, and back on otherwise; unassigned weapon slots are skipped.
 */
using ZenveZa.QuickAccess;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class WingmanAttack : MonoBehaviour
{
    public WeaponSystem weap1, weap2;
    void Start()
    {
        StartCoroutine("CheckGun");
    }

    IEnumerator CheckGun()
    {
        while (true)
        {
            // The wait comes first, so the weapons keep their existing auto-fire setting until the
            // first check, one second after start.
            yield return new WaitForSeconds(1);
            if (Player.Attack.LockShot)
            {
                LockShot();
            }
            else
            {
                UnLockShot();
            }
        }
    }

    public void LockShot()
    {
        if (weap1 != null)
        {
            weap1.autoFire = false;
        }
        if (weap2 != null)
        {
            weap2.autoFire = false;
        }
    }
    public void UnLockShot()
    {
        if (weap1 != null)
        {
            weap1.autoFire = true;
        }
        if (weap2 != null)
        {
            weap2.autoFire = true;
        }
    }
}
