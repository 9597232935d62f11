/*
 * SetChangeAction fires the "fly" trigger, speeds up the spline and shows the trail. Disabling
 * hides the trail so a reused instance starts without it.
 */
using ZenveZa;
using UnityEngine;

public class DragonRotate : BaseEnemy1943
{
    public Animator anim;
    public GameObject trail;

    private Transform thisTrans;

    private void OnDisable()
    {
        if (trail != null)
        {
            trail.SetActive(false);
        }
    }

    void Start()
    {
        thisTrans = transform;
    }

    public void SetChangeAction()
    {
        anim.SetTrigger("fly");
        // The increase is relative to the current speed, so each call adds another 2.
        M_SplineMove.ChangeSpeed(M_SplineMove.speed + 2);
        trail.SetActive(true);
    }
    
    

    public void DropStar(GameObject Star)
    {
        PersistentSingleton<DropGoldHandler>.Instance.DropGold(thisTrans.position,DropGoldHandler.ObjectDropper.Enemy);
    }
}
