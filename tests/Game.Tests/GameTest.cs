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

        /// <summary>A new engine on the same data folder, as when the game is started again.</summary>
        protected static void Restart() => Engine.Reset();

        /// <summary>Records each raise of a static event (or static delegate field) of the game, with its arguments, until the test ends.</summary>
        protected List<object[]> Listen(Type type, string name)
        {
            var calls = new List<object[]>();
            var e = type.GetEvent(name);
            var field = type.GetField(name, BindingFlags.Public | BindingFlags.Static);
            Type delegateType = e?.EventHandlerType ?? field.FieldType;
            var args = delegateType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            var record = Expression.Call(Expression.Constant(calls), typeof(List<object[]>).GetMethod("Add"),
                Expression.NewArrayInit(typeof(object), args.Select(a => Expression.Convert(a, typeof(object)))));
            Delegate handler = Expression.Lambda(delegateType, record, args).Compile();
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

        public virtual void Dispose()
        {
            unsubscribe.ForEach(undo => undo());
            Engine.Reset();
            if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        }
    }
}
