// Stand-in for DOTween's tween types (Tween, Tweener, Sequence, TweenCallback, Ease, LoopType, PathType)
// and its update: every tween advances in Engine.Step from the frame after it is made, by Time.deltaTime,
// or Time.unscaledDeltaTime after SetUpdate(true); Engine.Reset clears them all.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only five eases; DOTween's Ease has many more, and the others cannot be chosen here.
    /// </summary>
    public enum Ease { Linear, InBack, OutBack, OutExpo, OutQuad }

    /// <summary>
    /// Has no Incremental member, which DOTween's LoopType has.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public enum PathType { Linear, CatmullRom }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, speedBased, autoKill = true, independent, playing = true, initialized, complete, killed;
        internal TweenCallback onComplete;
        internal Sequence parent;
        internal int frame;
        internal double elapsed;

        internal Tween(object target, float duration) { this.target = target; this.duration = duration; TweenManager.Add(this); }

        internal bool TargetGone => target is Object o && o == null;
        internal double Length => loops < 0 ? double.PositiveInfinity : (double)duration * loops;

        internal void Startup()
        {
            if (initialized) return;
            initialized = true;
            Init();
        }

        /// <summary>Goes to the given time over all loops, doing what lies between; completes at the end.</summary>
        internal void MoveTo(double time)
        {
            Startup();
            time = Math.Min(time, Length);
            Run(elapsed, time);
            if (killed) return;
            elapsed = time;
            if (elapsed >= Length && !complete)
            {
                complete = true;
                Call(onComplete);
            }
        }

        /// <summary>Jumps to the end (of the current loop when infinite).</summary>
        internal void Complete()
        {
            Startup();
            if (complete) return;
            if (loops >= 0) MoveTo(Length);
            else if (duration > 0f) MoveTo(Math.Max(1, Math.Ceiling(elapsed / duration)) * duration);
        }

        internal virtual void Rewind() { elapsed = 0; complete = false; }
        internal virtual void Init() { }
        internal abstract void Run(double from, double to);

        internal static void Call(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>A tween of one value: setup reads the start (and the speed-based duration) and gives the setter of an eased 0..1.</summary>
    public class Tweener : Tween
    {
        readonly Func<Tweener, Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Tweener, Action<float>> setup) : base(target, duration) { this.setup = setup; }

        internal override void Init() => apply = setup(this);

        internal override void Run(double from, double to)
        {
            if (TargetGone) return;
            float t;
            if (to >= Length || duration <= 0f) t = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f;
            else
            {
                double n = Math.Floor(to / duration);
                t = (float)((to - n * duration) / duration);
                if (loopType == LoopType.Yoyo && n % 2 == 1) t = 1f - t;
            }
            apply(Easing.Evaluate(ease, t));
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (apply != null && !TargetGone) apply(0f);
        }

        /// <summary>A tween from the getter's value to end (start + end when relative), lerp given 0 &lt; t &lt; 1, exact values at 0 and 1.</summary>
        internal static Tweener To<T>(Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add = null, Func<T, T, float> distance = null) =>
            new Tweener(target, duration, tw =>
            {
                T from = get(), to = tw.relative && add != null ? add(from, end) : end;
                if (tw.speedBased && distance != null) tw.duration = tw.duration > 0f ? distance(from, to) / tw.duration : 0f;
                return t => set(t >= 1f ? to : t <= 0f ? from : lerp(from, to, t));
            });
    }

    /// <summary>Tweens and callbacks on a timeline; loops replay it from its start (Yoyo plays as Restart).</summary>
    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback callback)> items = new List<(float, Tween, TweenCallback)>();
        float lastAt;

        internal Sequence() : base(null, 0f) { }

        public Sequence Append(Tween t) => Add(duration, t);
        public Sequence Join(Tween t) => Add(lastAt, t);
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { items.Add((duration, null, callback)); return this; }

        Sequence Add(float at, Tween t)
        {
            if (t == null || t.killed || t.parent != null) return this;
            TweenManager.Remove(t);
            t.parent = this;
            if (t.loops < 0) t.loops = 1;
            items.Add((at, t, null));
            lastAt = at;
            duration = Math.Max(duration, at + (float)t.Length);
            return this;
        }

        internal override void Run(double from, double to)
        {
            if (duration <= 0f)
            {
                for (int i = 0; i < (loops < 0 ? 1 : loops) && !killed; i++)
                {
                    if (i > 0 || from > 0) RewindItems();
                    Span(0, 0, true);
                }
                return;
            }
            bool end = to >= Length;
            long first = (long)Math.Floor(from / duration), last = end ? loops - 1 : (long)Math.Floor(to / duration);
            for (long n = first; n <= last && !killed; n++)
            {
                if (n > first) RewindItems();
                Span(n == first ? from - n * duration : 0, n < last || end ? duration : to - n * duration, n < last || end);
            }
        }

        /// <summary>One pass within a loop: callbacks at from &lt;= at &lt; to (&lt;= to when the loop ends), tweens up to to.</summary>
        void Span(double from, double to, bool inclusive)
        {
            foreach (var (at, tween, callback) in items)
            {
                if (killed) return;
                if (callback != null) { if (at >= from && (at < to || inclusive && at <= to)) Call(callback); }
                else if (to >= at && !tween.complete && !tween.killed && !tween.TargetGone) tween.MoveTo(to - at);
            }
        }

        void RewindItems()
        {
            for (int i = items.Count - 1; i >= 0; i--) items[i].tween?.Rewind();
        }

        internal override void Rewind()
        {
            base.Rewind();
            RewindItems();
        }
    }

    internal static class Easing
    {
        /// <summary>
        /// The Back eases always overshoot by this amount; DOTween uses it only as the default and
        /// lets SetEase be given another.
        /// </summary>
        const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((Back + 1f) * t - Back);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Back + 1f) * u + Back) + 1f; }
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                default: return t * (2f - t);
            }
        }
    }

    /// <summary>The running tweens (sequences hold their own): advanced in Engine.Updating, cleared on Engine.Resetting.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.Updating += Update;
            Engine.Resetting += Clear;
        }

        internal static IEnumerable<Tween> All => tweens.ToList();

        internal static void Add(Tween t)
        {
            t.frame = Time.frameCount;
            tweens.Add(t);
        }

        internal static void Remove(Tween t) => tweens.Remove(t);

        internal static void Kill(Tween t)
        {
            t.killed = true;
            tweens.Remove(t);
        }

        static void Clear()
        {
            foreach (Tween t in tweens) t.killed = true;
            tweens.Clear();
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !t.playing || t.frame == Time.frameCount) continue;
                if (t.TargetGone) { Kill(t); continue; }
                try { t.MoveTo(t.elapsed + (t.independent ? Time.unscaledDeltaTime : Time.deltaTime)); }
                catch (Exception e) { Debug.LogException(e); Kill(t); }
                if (t.complete && t.autoKill) Kill(t);
            }
        }
    }
}
