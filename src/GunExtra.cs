/*
 * Hides the gun on wake, then once per second shows it only while the player's attack LockShot
 * flag is false, so it mirrors the shot lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GunExtra : MonoBehaviour
{
    public GameObject Gun;

    private void Awake()
    {
        Gun.SetActive(false);
    }

    void Start()
    {
        StartCoroutine("CheckGun");
    }
    IEnumerator CheckGun()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (Gun != null)
            {
                Gun.SetActive(!ZenveZa.QuickAccess.Player.Attack.LockShot);
            }
        }
    }
}
