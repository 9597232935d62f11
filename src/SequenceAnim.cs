/*
 * Each time the object is enabled, clears the Spine skeleton's tracks and plays firstAnimationName
 * once on track 0, followed by lastAnimationName looping.
 */
using Spine.Unity;
using UnityEngine;

public class SequenceAnim : MonoBehaviour
{
    private SkeletonAnimation _animation;
    public string firstAnimationName;
    public string lastAnimationName;
    private void Awake()
    {
        _animation = GetComponent<SkeletonAnimation>();
    }

    private void OnEnable()
    {
        // Skipped when AnimationState is null, so nothing plays on that enable.
        if (_animation.AnimationState != null)
        {
            _animation.AnimationState.ClearTracks();
            _animation.AnimationState.SetAnimation(0, firstAnimationName, false);
            // Delay 0 queues the looping animation to start when the first one ends.
            _animation.AnimationState.AddAnimation(0, lastAnimationName, true, 0);
        }
    }
}
