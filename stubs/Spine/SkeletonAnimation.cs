// Stand-in for Spine-Unity's SkeletonAnimation and [SpineAnimation]: a component holding a skeleton
// (its data starts empty, see AnimationState.cs) and an AnimationState that its Update advances by
// Time.deltaTime; AnimationName is the name of track 0's current animation, or null. The attribute
// only marks a field as naming an animation.
using System;
using UnityEngine;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpineAnimationAttribute : Attribute { }

    public class SkeletonAnimation : MonoBehaviour
    {
        public Skeleton skeleton { get; } = new Skeleton();
        public AnimationState state { get; }
        public AnimationState AnimationState => state;

        public string AnimationName => state.GetCurrent(0)?.Animation.Name;

        public SkeletonAnimation() => state = new AnimationState(skeleton.data);

        void Update() => state.Update(Time.deltaTime);
    }
}
