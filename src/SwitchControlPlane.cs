/*
 * Resets two drone images to fixed start points and replays their DOTween animations. It then sets
 * them bobbing in an endless loop, and disabling the object kills those loops.
 */
using DG.Tweening;
using MEC;
using NewUI;
using UnityEngine;

public class SwitchControlPlane : MonoBehaviour
{
    public Transform drone1;

    public Transform drone2;

    private Tweener d1;

    private Tweener d2;

    private DOTweenAnimation droneOneTween;

    private DOTweenAnimation droneTwoTween;

    private void OnEnable()
    {
        if (!droneOneTween)
        {
            droneOneTween = drone1.GetComponent<DOTweenAnimation>();
        }

        if (!droneTwoTween)
        {
            droneTwoTween = drone2.GetComponent<DOTweenAnimation>();
        }
    }

    public void StartControlPlane()
    {
        // Old loops are killed first, so repeated calls do not stack bobbing tweens.
        if (d1 != null)
        {
            d1.Kill();
        }

        if (d2 != null)
        {
            d2.Kill();
        }

        droneOneTween?.DORewind();

        droneTwoTween?.DORewind();

        // The start points sit 180 units left and right of centre and 180 units down.
        drone1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-180f, -180f);
        drone2.GetComponent<RectTransform>().anchoredPosition = new Vector2(180f, -180f);

        d1.ForceInit();
        d2.ForceInit();
        // The animations play after 0.15 s. After a further 0.28 s, each drone moves 10 units up
        // and back, 0.5 s each way, with no end.
        LeanTween.delayedCall(0.15f, () =>
       {
           droneOneTween?.DOPlay();
           droneTwoTween?.DOPlay();
           LeanTween.delayedCall(0.28f, delegate ()
           {
               d1 = drone1?.DOLocalMoveY(10f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetRelative(true);
               d2 = drone2?.DOLocalMoveY(10f, 0.5f).SetLoops(-1, LoopType.Yoyo).SetRelative(true);
           });
       });
    }

    public void OnDisable()
    {
        if (d1 != null)
        {
            d1.Kill();
        }

        if (d2 != null)
        {
            d2.Kill();
        }
    }
}
