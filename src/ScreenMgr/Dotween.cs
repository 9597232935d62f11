/*
 * Screen that scales up to full size in 0.15 s when shown and down to zero in 0.1 s when hidden;
 * then it calls the base class's end callbacks.
 */
using DG.Tweening;
using UnityEngine;

namespace ScreenMgr
{
    public class Dotween : BaseScreen
    {
        public override void OnAnimationIn()
        {
            // SetUpdate(true) runs the tween independent of Time.timeScale, so it still plays
            // while the game is paused.
            transform.DOScale(Vector3.one, 0.15f).SetUpdate(true).OnComplete(OnAnimationInEnd);
        }
        public override void OnAnimationOut()
        {
            transform.DOScale(Vector3.zero, 0.1f).SetUpdate(true).OnComplete(OnAnimationOutEnd);
        }
    }
}
