/*
 * Works alongside an isTauNgam BattleShip. Its collider stays off until the ship's DieAllGun
 * fires; after that, player bullets that hit it damage the ship. SetActionTroiLen plays the
 * "troilen" trigger and, 1.6 seconds later, shows the guns that the ship hid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TauNgam : MonoBehaviour
{
    public Animator anim;
    public BoxCollider2D box;
    public BattleShip battleShip;

    void OnDisable()
    {
        // Turning the box off when disabled means a re-enabled object cannot be hit until
        // DieAllGun fires again.
        box.enabled = false;
    }

    private void Start()
    {
        // Paired with the unsubscribe in OnDestroy so the ship does not keep calling a destroyed
        // handler.
        battleShip.DieAllGun += CheckDieAllGun;
    }

    private void OnDestroy()
    {
        battleShip.DieAllGun -= CheckDieAllGun;
    }

    public void SetActionTroiLen()
    {
        anim.SetTrigger("troilen");
        StartCoroutine(WaitShowGunShip());
    }

    IEnumerator WaitShowGunShip()
    {
        yield return new WaitForSeconds(1.6f);
        for (int i = 0; i < battleShip.allGun.Count; i++)
        {
            battleShip.allGun[i].gameObject.SetActive(true);
        }
    }

    public void StopPatch()
    {
        battleShip.M_SplineMove.Stop();
    }

    public void CheckDieAllGun()
    {
        box.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        switch (coll.tag)
        {
            case "PlayerBullet":
                var bullet = coll.GetComponent<ZenveZa.SgkBullet>();
                // The bullet's power is cast to int before it is applied to the ship.
                battleShip.OnTakeDamage((int) bullet.power);

                bullet.Explosion();
                break;
        }
    }
}
