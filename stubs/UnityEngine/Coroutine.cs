// Stand-in for Unity's coroutine types: what a coroutine yields decides when Engine resumes it.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string method;
        internal readonly Coroutine parent;
        internal bool done, waitEndOfFrame;
        Func<bool> ready;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method, Coroutine parent)
        {
            this.owner = owner;
            this.routine = routine;
            this.method = method;
            this.parent = parent;
        }

        internal bool Ready() => ready();

        internal void Wait(object instruction)
        {
            waitEndOfFrame = instruction is WaitForEndOfFrame;
            int frame = Time.frameCount;
            float time = Time.time;
            switch (instruction)
            {
                case WaitForSeconds w: ready = () => Time.time + 1e-4f >= time + w.seconds; break;
                case CustomYieldInstruction w: ready = () => !w.keepWaiting; break;
                case Coroutine c: ready = () => c.done; break;
                case AsyncOperation a: ready = () => a.isDone; break;
                default: ready = () => Time.frameCount > frame; break;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        readonly float until;
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only 0 or 1 here, while Unity's reports values in between while the
        /// operation runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }
}
