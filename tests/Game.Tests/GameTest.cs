using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The game keeps static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts on a fresh engine, a fresh data folder and the sheet data loaded.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        readonly List<Action> unsubscribe = new List<Action>();

        protected GameTest()
        {
            Engine.Reset();
            Application.persistentDataPath = DataDir;
            Deserializer.Deserialize(Resources.Load<SerializableSet>("SerializableSet"));
        }

        /// <summary>Steps frames until done holds or the real seconds pass; false when they passed.</summary>
        protected static bool StepUntil(Func<bool> done, double seconds = 5)
        {
            for (var clock = Stopwatch.StartNew(); !done(); Thread.Sleep(2))
            {
                if (clock.Elapsed.TotalSeconds > seconds) return false;
                Engine.Step();
            }
            return true;
        }

        /// <summary>What the game logs from now to the end of the test.</summary>
        protected StringWriter CaptureLog()
        {
            var log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            unsubscribe.Add(() => Console.SetOut(console));
            return log;
        }

        /// <summary>Sets a field as the inspector or a scene would, private ones too (static when target is a Type).</summary>
        public static void Set(object target, string field, object value)
        {
            var type = target as Type ?? target.GetType();
            for (; type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly) == null; type = type.BaseType) { }
            type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly).SetValue(target is Type ? null : target, value);
        }

        /// <summary>Reads a field, private ones too.</summary>
        public static object Get(object target, string field)
        {
            var type = target.GetType();
            for (; type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) == null; type = type.BaseType) { }
            return type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).GetValue(target);
        }

        /// <summary>A new object under parent, its component added while inactive (so Awake sees the fields set by init), then activated.</summary>
        public static T Make<T>(string name, Transform parent = null, Action<T> init = null, bool active = true) where T : Component
        {
            var o = new GameObject(name);
            o.SetActive(false);
            if (parent != null) o.transform.SetParent(parent, false);
            var component = typeof(Transform).IsAssignableFrom(typeof(T)) ? (T)(Component)o.transform : o.AddComponent<T>();
            init?.Invoke(component);
            o.SetActive(active);
            return component;
        }

        /// <summary>A new inactive object under parent: a prefab to copy, or a part the game shows later.</summary>
        public static GameObject Hidden(string name, Transform parent = null) => Make<Transform>(name, parent, active: false).gameObject;

        /// <summary>A new engine on the same data folder, as when the game is started again.</summary>
        protected static void Restart() => Engine.Reset();

        /// <summary>Records each raise of a static event (or static delegate field) of the game, with its arguments, until the test ends.</summary>
        protected List<object[]> Listen(Type type, string name)
        {
            var calls = new List<object[]>();
            var e = type.GetEvent(name);
            var field = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
            Delegate handler = Recording(e?.EventHandlerType ?? field.FieldType, calls);
            if (e != null)
            {
                e.AddEventHandler(null, handler);
                unsubscribe.Add(() => e.RemoveEventHandler(null, handler));
            }
            else
            {
                field.SetValue(null, Delegate.Combine((Delegate)field.GetValue(null), handler));
                unsubscribe.Add(() => field.SetValue(null, Delegate.Remove((Delegate)field.GetValue(null), handler)));
            }
            return calls;
        }

        /// <summary>A handler of the delegate type that adds its arguments to calls, after name when one is given.</summary>
        public static Delegate Recording(Type delegateType, List<object[]> calls, string name = null)
        {
            var args = delegateType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            var items = args.Select(a => (Expression)Expression.Convert(a, typeof(object)));
            if (name != null) items = items.Prepend(Expression.Constant(name, typeof(object)));
            var record = Expression.Call(Expression.Constant(calls), typeof(List<object[]>).GetMethod("Add"), Expression.NewArrayInit(typeof(object), items));
            return Expression.Lambda(delegateType, record, args).Compile();
        }

        public virtual void Dispose()
        {
            unsubscribe.ForEach(undo => undo());
            Engine.Reset();
            if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        }
    }
}
