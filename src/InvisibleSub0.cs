/*
 * Switches an enemy between a hittable front state and a hidden back state. It does this by
 * enabling or disabling its collider, changing sprite sorting orders, and starting or stopping its
 * bullet routine when a shotController is set. The gun sprites are reordered only when the gun
 * flag is set, except in ShowOffGun, which always reorders them and plays the Showing state if
 * animShowOffGun is assigned.
 */
using UnityEngine;

public class InvisibleSub0 : MonoBehaviour
{
    public PolygonCollider2D box;
    public SpriteRenderer sprite;
    [Header("Danh cho Gun An Hien Cung Enemy")] public SpriteRenderer[] spriteGun;
    
    [SerializeField] private bool gun;
    [Space(5f)] [Header("Extend Settings Shooting")]
    public UbhShotCtrl shotController;

    public Animator animShowOffGun;

    public void ShowBox()
    {
        box.enabled = true;
        // Guns at 16 draw above the body at 15; hiding puts both at 9.
        sprite.sortingOrder = 15;
        if (shotController)
        {
            shotController.StartShotRoutine();
        }
        if (gun)
        {
            for (int i = 0; i < spriteGun.Length; i++)
            {
                spriteGun[i].sortingOrder = 16;
            }
        }
    }

    public void HideBox()
    {
        box.enabled = false;
        sprite.sortingOrder = 9;
        if (shotController)
        {
            shotController.StopShotRoutine();
        }
        if (gun)
        {
            for (int i = 0; i < spriteGun.Length; i++)
            {
                spriteGun[i].sortingOrder = 9;
            }
        }
    }
    
    public void ShowBoxExtend()
    {
        box.enabled = true;
        sprite.sortingOrder = 14;
        if (shotController)
        {
            shotController.StartShotRoutine();
        }
        if (gun)
        {
            for (int i = 0; i < spriteGun.Length; i++)
            {
                // The outer guns sit at 15, one step above the body at 14, and the inner ones at
                // 16. With four guns, indices 0 and 3 get 15 and indices 1 and 2 get 16.
                if (i == 0 || i == spriteGun.Length -1)
                {
                    spriteGun[i].sortingOrder = 15;
                    continue;
                }
                spriteGun[i].sortingOrder = 16;
            }
        }
    }

    public void HideBoxExtend()
    {
        box.enabled = false;
        sprite.sortingOrder = 8;
        if (shotController)
        {
            shotController.StopShotRoutine();
        }
        if (gun)
        {
            for (int i = 0; i < spriteGun.Length; i++)
            {
                spriteGun[i].sortingOrder = 9;
            }
        }
    }

    public void ShowOffGun()
    {
        for (int i = 0; i < spriteGun.Length; i++)
        {
            if (i == 0)
            {
                spriteGun[i].sortingOrder = 15;
                continue;
            }
            spriteGun[i].sortingOrder = 16;
        }

        if (animShowOffGun)
        {
            animShowOffGun.Play("Showing");
        }
    }
}
