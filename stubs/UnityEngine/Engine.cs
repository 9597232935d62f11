// The engine stand-in's player loop, the one class Unity has not: Step runs one frame (starts,
// FixedUpdate, Update, coroutines and Invokes due, LateUpdate, end of frame, destroys) and advances
// Time by the step; Reset destroys every object and clears the stand-in's own state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object target, float due)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>What other stand-ins run each frame after Update and the coroutines (tweens, timers), and clear on Reset.</summary>
        internal static event Action Updating, Resetting;

        internal sealed class Invocation
        {
            public readonly MonoBehaviour target;
            public readonly string method;
            public float due;
            public readonly float repeat;
            public Invocation(MonoBehaviour target, string method, float due, float repeat) { this.target = target; this.method = method; this.due = due; this.repeat = repeat; }
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            RunDestroys();
            Broadcast("Start", false);
            // FixedUpdate runs exactly once per Step here, whatever deltaTime is, while Unity runs
            // it zero or more times per frame at its fixed timestep.
            Broadcast("FixedUpdate", true);
            Broadcast("Update", true);
            foreach (Coroutine c in coroutines.ToList()) if (!c.waitEndOfFrame && c.Ready()) Resume(c);
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time + 1e-4f).ToList())
            {
                if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
                if (i.target) Send(i.target, i.method);
            }
            Updating?.Invoke();
            Broadcast("LateUpdate", true);
            foreach (Coroutine c in coroutines.Where(c => c.waitEndOfFrame).ToList()) Resume(c);
            RunDestroys();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Steps frames of deltaTime until at least the given seconds of scaled time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float end = Time.unscaledTime + seconds - deltaTime / 2; Time.unscaledTime < end;) Step(deltaTime);
        }

        public static void Reset()
        {
            for (int pass = 0; pass < 10 && objects.Count > 0; pass++)
                foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(o);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            Resetting?.Invoke();
            Time.Reset();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Unload();
            RemoteSettings.Clear();
        }

        static void Broadcast(string message, bool started)
        {
            foreach (Behaviour b in behaviours.ToList())
            {
                if (b.started != started || !b.awoken || !b.enabled || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                Send(b, message);
            }
        }

        internal static void Attach(Component component, GameObject owner)
        {
            component.go = owner;
            owner.components.Add(component);
            if (component is Behaviour behaviour) behaviours.Add(behaviour);
        }

        internal static void Activate(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            Send(b, "OnDisable");
            // This stops the owner's coroutines on every disable, including enabled = false from
            // Behaviour, while Unity leaves them running when only the component is disabled and
            // stops them when the GameObject is deactivated or destroyed.
            if (b is MonoBehaviour m) coroutines.RemoveAll(c => c.owner == m);
        }

        /// <summary>Makes a change under top, then sends OnEnable/OnDisable (and a first Awake) where activeInHierarchy changed.</summary>
        internal static void ChangeHierarchy(Transform top, Action change)
        {
            var before = top.Subtree().Select(t => (t.gameObject, t.gameObject.activeInHierarchy)).ToList();
            change();
            foreach (var (o, was) in before)
            {
                if (o.destroyed || o.activeInHierarchy == was) continue;
                foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
                {
                    if (b.destroyed) continue;
                    if (!was) { if (o.activeInHierarchy) Activate(b); }
                    else if (b.awoken && b.enabled) Disable(b);
                }
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive = false) =>
            objects.Where(o => !o.destroyed && (includeInactive || o.activeInHierarchy))
                .SelectMany(o => type == typeof(GameObject) ? new Object[] { o } : o.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>());

        internal static void Destroy(Object target, float delay)
        {
            if (target) pendingDestroys.Add((target, Time.time + delay));
        }

        static void RunDestroys()
        {
            var due = pendingDestroys.Where(p => p.due <= Time.time + 1e-4f).ToList();
            pendingDestroys.RemoveAll(due.Contains);
            foreach (var p in due) DestroyNow(p.target);
        }

        internal static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is GameObject o)
            {
                var tree = o.transform.Subtree().Reverse().ToList();
                var live = tree.SelectMany(t => t.gameObject.components).OfType<Behaviour>().Where(b => b.awoken).ToList();
                foreach (Behaviour b in live) if (b.enabled && b.gameObject.activeInHierarchy) Disable(b);
                foreach (Behaviour b in live) Send(b, "OnDestroy");
                o.transform.parent?.children.Remove(o.transform);
                foreach (Transform t in tree)
                {
                    foreach (Component c in t.gameObject.components) Forget(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (target is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Disable(b);
                    Send(b, "OnDestroy");
                }
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else target.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (!(c is Behaviour b)) return;
            behaviours.Remove(b);
            coroutines.RemoveAll(r => r.owner == b);
            invokes.RemoveAll(i => i.target == b);
        }

        /// <summary>The named message on the class chain, private ones too, taking argCount or no arguments.</summary>
        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            if (messages.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name).ToList();
                found = candidates.FirstOrDefault(m => m.GetParameters().Length == argCount) ?? candidates.FirstOrDefault(m => m.GetParameters().Length <= 1);
            }
            return messages[(type, name, argCount)] = found;
        }

        /// <summary>Calls a message on target as Unity does; an IEnumerator result runs as a coroutine. False when it has none.</summary>
        internal static bool Send(object target, string name, object arg = null)
        {
            MethodInfo method = FindMessage(target.GetType(), name, arg == null ? 0 : 1);
            if (method == null) return false;
            try
            {
                object[] args = method.GetParameters().Length == 0 ? null : new[] { arg };
                if (method.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour owner) owner.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        /// <summary>Runs action once, in the next frame's Updating phase.</summary>
        internal static void NextFrame(Action action)
        {
            void Once()
            {
                Updating -= Once;
                action();
            }
            Updating += Once;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method, Coroutine parent = null)
        {
            var coroutine = new Coroutine(owner, routine, method, parent);
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        static void Resume(Coroutine c)
        {
            if (!coroutines.Contains(c)) return;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            object current = c.routine.Current;
            c.Wait(current is IEnumerator nested && !(current is CustomYieldInstruction) ? StartCoroutine(c.owner, nested, null, c) : current);
        }
    }
}
