// Stand-in for Spine-Unity's SkeletonGraphic (a skeleton drawn in UI): holds a skeleton (its data
// starts empty, see AnimationState.cs) and an AnimationState that its Update advances by
// Time.deltaTime; Initialize(true) starts both afresh, Initialize(false) keeps them. Nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        Skeleton skeleton;

        public AnimationState AnimationState { get; private set; }

        public SkeletonGraphic() => Initialize(true);

        public void Initialize(bool overwrite)
        {
            if (!overwrite && AnimationState != null) return;
            skeleton = new Skeleton();
            AnimationState = new AnimationState(skeleton.data);
        }

        void Update() => AnimationState.Update(Time.deltaTime);
    }
}
