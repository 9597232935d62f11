// Stand-in for Spine's runtime: a UI skeleton whose animation state keeps one entry a track.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class TrackEntry
    {
        public string AnimationName { get; internal set; }
        public bool Loop { get; internal set; }
    }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry GetCurrent(int trackIndex) => tracks.TryGetValue(trackIndex, out TrackEntry entry) ? entry : null;
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) => tracks[trackIndex] = new TrackEntry { AnimationName = animationName, Loop = loop };
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) => new TrackEntry { AnimationName = animationName, Loop = loop };
    }
}

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public AnimationState AnimationState { get; private set; }
        public void Initialize(bool overwrite) => AnimationState = new AnimationState();
    }
}
