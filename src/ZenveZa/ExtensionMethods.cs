/*
 * Extension methods on any Component that schedule delayed or repeating callbacks tied to that
 * component's lifetime. The one-shot and counted variants pass their arguments, plus the
 * component, to Fu. The uncounted repeat variants build a UniRx interval stream themselves;
 * disabling the component ends the stream, and destroying it disposes the subscription.
 */
using UnityEngine;
using System;
using UniRx;
using DG.Tweening;
using Sirenix.OdinInspector;

namespace ZenveZa
{
    public static class ExtensionMethods
    {
        public static IDisposable Delay<T>(this T t, float timeSec, System.Action action) where T : Component
        {
            return Fu.Delay(timeSec, action, t);
        }

        //Don't use
        public static IDisposable DoActionEveryTime<T>(this T t, float timeSec, int count, System.Action action, System.Action compeleteAction, bool doOnStart = false) where T : Component
        {
            return Fu.DoActionEveryTime(timeSec, count, action, compeleteAction, t, doOnStart);
        }

        //Don't use
        public static IDisposable DoActionEveryTime<T>(this T t, float timeSec, int count, System.Action action, bool doOnStart = false) where T : Component
        {
            return Fu.DoActionEveryTime(timeSec, count, action, t, doOnStart);
        }

        /// <summary>
        /// A negative timeSec returns null, and the start call is skipped too. With timeSec 2 and
        /// doOnStart true, action runs now and then at about 2 s, 4 s and 6 s. Disabling the
        /// component's GameObject completes the stream, which is when compeleteAction runs.
        /// </summary>
        public static IDisposable DoActionEveryTime<T>(this T t, float timeSec, System.Action action, System.Action compeleteAction, bool doOnStart = false) where T : Component
        {
            if (timeSec < 0) return null;
            if (doOnStart) action();

            return Observable.Interval(TimeSpan.FromSeconds(timeSec))
                .TakeUntilDisable(t)
                .Subscribe(x =>
                {
                    action();
                }, compeleteAction).AddTo(t);
        }

        /// <summary>
        /// Same as the overload above but without a completion callback; disabling still stops the
        /// ticks.
        /// </summary>
        public static IDisposable DoActionEveryTime<T>(this T t, float timeSec, System.Action action, bool doOnStart = false) where T : Component
        {
            if (timeSec < 0) return null;
            if (doOnStart) action();

            return Observable.Interval(TimeSpan.FromSeconds(timeSec))
                .TakeUntilDisable(t)
                .Subscribe(x =>
                {
                    action();
                }).AddTo(t);
        }
    }
}
