// Stand-in for MEC (More Effective Coroutines): Timing runs IEnumerator<float> routines on Engine.Step
// frames in scaled time; a routine yields the time to resume at (WaitForSeconds), 0 for the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal readonly int id;
        internal CoroutineHandle(int id) { this.id = id; }
    }

    public static class Timing
    {
        sealed class Routine
        {
            public IEnumerator<float> body;
            public string tag;
            public int id, frame;
            public float resumeAt;
            public bool dead;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static int lastId;
        const float Epsilon = 1e-4f; // float drift of Time.time over many steps must not cost a frame

        static Timing()
        {
            Engine.Updating += Update;
            Engine.Resetting += () => routines.Clear();
        }

        /// <summary>The time to yield to resume seconds from now (scaled).</summary>
        public static float WaitForSeconds(float waitTime) => Time.time + waitTime;

        /// <summary>Runs the routine to its first yield at once, then on each frame that its yield is due.</summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            var r = new Routine { body = coroutine, tag = tag, id = ++lastId };
            routines.Add(r);
            Resume(r);
            return new CoroutineHandle(r.id);
        }

        public static CoroutineHandle CallDelayed(float delay, Action action) => RunCoroutine(Delayed(delay, action), null);

        static IEnumerator<float> Delayed(float delay, Action action)
        {
            yield return WaitForSeconds(delay);
            action();
        }

        public static void KillCoroutines(string tag)
        {
            foreach (Routine r in routines.Where(r => tag != null && r.tag == tag).ToList()) { r.dead = true; routines.Remove(r); }
        }

        /// <summary>Ends the routine once the object is destroyed or inactive.</summary>
        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject) => new Cancelling(coroutine, gameObject);

        sealed class Cancelling : IEnumerator<float>
        {
            readonly IEnumerator<float> body;
            readonly GameObject owner;
            public Cancelling(IEnumerator<float> body, GameObject owner) { this.body = body; this.owner = owner; }
            public bool Alive => owner && owner.activeInHierarchy;
            public float Current => body.Current;
            object System.Collections.IEnumerator.Current => Current;
            public bool MoveNext() => Alive && body.MoveNext();
            public void Reset() => body.Reset();
            public void Dispose() => body.Dispose();
        }

        static void Update()
        {
            foreach (Routine r in routines.ToList())
            {
                if (r.dead) continue;
                if (r.body is Cancelling c && !c.Alive) { r.dead = true; routines.Remove(r); }
                else if (r.frame < Time.frameCount && Time.time >= r.resumeAt - Epsilon) Resume(r);
            }
        }

        static void Resume(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (r.dead) return;
            if (!more) { r.dead = true; routines.Remove(r); return; }
            r.frame = Time.frameCount;
            r.resumeAt = r.body.Current;
        }
    }
}
