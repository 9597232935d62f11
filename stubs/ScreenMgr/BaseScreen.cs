// Stand-in for ScreenMgr's BaseScreen: a screen's show/hide animation hooks. The base plays no
// animation: OnAnimationIn/OnAnimationOut call their End at once; OnAnimationInEnd does nothing and
// OnAnimationOutEnd deactivates the screen's object. Parameterless, so they serve as DOTween callbacks.
using UnityEngine;

namespace ScreenMgr
{
    public class BaseScreen : MonoBehaviour
    {
        public virtual void OnAnimationIn() => OnAnimationInEnd();
        public virtual void OnAnimationOut() => OnAnimationOutEnd();
        public virtual void OnAnimationInEnd() { }
        public virtual void OnAnimationOutEnd() => gameObject.SetActive(false);
    }
}
