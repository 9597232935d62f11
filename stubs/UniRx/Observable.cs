// Stand-in for UniRx: frame-driven observables (EveryUpdate, Interval in scaled time) emitting on
// Engine.Step frames, the TakeWhile and TakeUntilDisable operators, Subscribe with actions, and AddTo.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        static readonly List<Action> tickers = new List<Action>();
        static readonly List<(Component owner, IDisposable subscription)> owned = new List<(Component, IDisposable)>();
        /// <summary>What TakeUntilDisable runs when a GameObject is disabled; kept here, not on the trigger, which Instantiate copies.</summary>
        internal static readonly Dictionary<object, Action> onDisable = new Dictionary<object, Action>(ReferenceEqualityComparer.Instance);

        static Observable()
        {
            Engine.Updating += Update;
            Engine.Resetting += () => { tickers.Clear(); owned.Clear(); onDisable.Clear(); };
        }

        /// <summary>0, 1, 2 ... once a frame, from the frame after subscribing.</summary>
        public static IObservable<long> EveryUpdate() => Frames(0f);

        /// <summary>0, 1, 2 ... each period of scaled time after subscribing, at most once a frame.</summary>
        public static IObservable<long> Interval(TimeSpan period) => Frames((float)period.TotalSeconds);

        static IObservable<long> Frames(float period) => new Source<long>(o =>
        {
            long count = 0;
            int frame = Time.frameCount;
            float due = Time.time + period;
            Action tick = () =>
            {
                if (Time.frameCount == frame || Time.time < due - 1e-4f) return; // 1e-4: float drift of Time.time
                due += period;
                o.OnNext(count++);
            };
            tickers.Add(tick);
            return new Disposer(() => tickers.Remove(tick));
        });

        internal static void Own(Component owner, IDisposable subscription)
        {
            if (owner) owned.Add((owner, subscription));
            else subscription.Dispose();
        }

        internal static void OnDisable(GameObject owner, Action handler, bool add)
        {
            onDisable.TryGetValue(owner, out Action all);
            all = add ? all + handler : all - handler;
            if (all == null) onDisable.Remove(owner); else onDisable[owner] = all;
        }

        static void Update()
        {
            var ended = owned.Where(e => !e.owner).ToList();
            owned.RemoveAll(e => !e.owner);
            foreach (var e in ended) e.subscription.Dispose();
            foreach (Action tick in tickers.ToList())
            {
                if (!tickers.Contains(tick)) continue;
                try { tick(); }
                catch (Exception e) { Debug.LogException(e); tickers.Remove(tick); }
            }
        }
    }

    public static class ObservableExtensions
    {
        /// <summary>Passes values on while the predicate holds; the first that fails completes it.</summary>
        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => new Source<T>(o =>
        {
            IDisposable upstream = null;
            upstream = source.Subscribe(new Observer<T>(x =>
            {
                if (predicate(x)) { o.OnNext(x); return; }
                upstream?.Dispose();
                o.OnCompleted();
            }, o.OnCompleted));
            return upstream;
        });

        /// <summary>Completes when the component's GameObject is deactivated or destroyed (at once if it is inactive).</summary>
        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component component) => new Source<T>(o =>
        {
            if (!component || !component.gameObject.activeInHierarchy) { o.OnCompleted(); return new Disposer(null); }
            GameObject owner = component.gameObject;
            if (!owner.GetComponent<DisableTrigger>()) owner.AddComponent<DisableTrigger>();
            IDisposable upstream = null;
            Action stop = null, complete = () => { stop(); o.OnCompleted(); };
            stop = () => { Observable.OnDisable(owner, complete, false); upstream?.Dispose(); };
            Observable.OnDisable(owner, complete, true);
            upstream = source.Subscribe(new Observer<T>(o.OnNext, complete));
            return new Disposer(stop);
        });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext, null));
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) => source.Subscribe(new Observer<T>(onNext, onCompleted));

        /// <summary>Disposes the subscription once the component's GameObject is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            Observable.Own(component, disposable);
            return disposable;
        }
    }

    sealed class Source<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public Source(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    /// <summary>Calls the actions until the first completion; an error is logged.</summary>
    sealed class Observer<T> : IObserver<T>
    {
        readonly Action<T> next;
        readonly Action completed;
        bool done;
        public Observer(Action<T> next, Action completed) { this.next = next; this.completed = completed; }
        public void OnNext(T value) { if (!done) next(value); }
        public void OnError(Exception error) { done = true; Debug.LogException(error); }
        public void OnCompleted() { if (done) return; done = true; completed?.Invoke(); }
    }

    sealed class Disposer : IDisposable
    {
        Action action;
        public Disposer(Action action) { this.action = action; }
        public void Dispose() { Action a = action; action = null; a?.Invoke(); }
    }

    /// <summary>Added to a GameObject by TakeUntilDisable to hear its OnDisable (which destroying it sends too).</summary>
    sealed class DisableTrigger : MonoBehaviour
    {
        void OnDisable()
        {
            if (Observable.onDisable.TryGetValue(gameObject, out Action handlers)) handlers();
        }
    }
}
