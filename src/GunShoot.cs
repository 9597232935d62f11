/*
 * While enabled, fires Dan from the shared bullet pool at this object's position after
 * TimeWaitShoot seconds, then every TimeRepeat, skipping shots while player movement is locked.
 */
using UnityEngine;

public class GunShoot : MonoBehaviour
{
    public GameObject Dan;
    [SerializeField] private float TimeWaitShoot = 5, TimeRepeat = 5;

    private void OnEnable()
    {
        InvokeRepeating("Shoot", TimeWaitShoot, TimeRepeat);
    }
    
    private void OnDisable()
    {
        CancelInvoke("Shoot");
    }

    public void Shoot()
    {
        if (!ZenveZa.QuickAccess.Player.Move.LockMove)
        {
            UbhSingletonMonoBehavior<UbhObjectPool>.instance.GetBullet(Dan, transform.position, false);
        }
    }
}
