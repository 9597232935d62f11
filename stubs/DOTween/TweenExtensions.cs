// Stand-in for DOTween's settings and control methods (SetEase, SetLoops, OnComplete, Play, Kill,
// Restart, WaitForCompletion ...), the DOTween class (Sequence, Kill) and DOVirtual.DelayedCall.
using System;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        static T Set<T>(T t, Action<T> change) where T : Tween
        {
            if (t != null) change(t);
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => Set(t, x => x.ease = ease);
        public static T SetLoops<T>(this T t, int loops) where T : Tween => Set(t, x => x.loops = loops < 0 ? -1 : Math.Max(1, loops));
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween => Set(t.SetLoops(loops), x => x.loopType = loopType);
        /// <summary>The end value is then added to the start value.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween => Set(t, x => x.relative = isRelative);
        /// <summary>The duration is then a speed in units per second.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween => Set(t, x => x.speedBased = isSpeedBased);
        /// <summary>DOTween.Kill(target) then kills it.</summary>
        public static T SetTarget<T>(this T t, object target) where T : Tween => Set(t, x => x.target = target);
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween => Set(t, x => x.autoKill = autoKillOnCompletion);
        /// <summary>Nothing is pooled here.</summary>
        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween => t;
        /// <summary>True: the tween runs on Time.unscaledDeltaTime.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => Set(t, x => x.independent = isIndependentUpdate);
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onComplete = action);
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.playing = false;
            return t;
        }

        /// <summary>Back to the start values and playing again from the next frame; nothing once killed.</summary>
        public static void Restart(this Tween t)
        {
            if (t == null || t.killed || t.parent != null) return;
            t.Rewind();
            t.playing = true;
            t.frame = Time.frameCount;
        }

        /// <summary>Stops the tween for good; complete first jumps to its end (and runs OnComplete).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed || t.parent != null) return;
            if (complete) t.Complete();
            TweenManager.Kill(t);
        }

        /// <summary>Reads the start values now instead of on the first update.</summary>
        public static void ForceInit(this Tween t)
        {
            if (t != null && !t.killed) t.Startup();
        }

        /// <summary>For a coroutine to yield: waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => t == null ? null : new Completion(t);

        sealed class Completion : CustomYieldInstruction
        {
            readonly Tween tween;
            public Completion(Tween tween) { this.tween = tween; }
            public override bool keepWaiting => !tween.complete && !tween.killed;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills the running tweens whose target is targetOrId, or that are targetOrId; the count killed.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var found = TweenManager.All.Where(t => ReferenceEquals(t, targetOrId) || ReferenceEquals(t.target, targetOrId) && targetOrId != null).ToList();
            foreach (Tween t in found) t.Kill(complete);
            return found.Count;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back after delay seconds, unscaled unless ignoreTimeScale is false.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Sequence().AppendInterval(delay).OnComplete(callback).SetUpdate(ignoreTimeScale);
    }
}
