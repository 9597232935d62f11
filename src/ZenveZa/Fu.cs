using System;
using PathologicalGames;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenveZa
{
    /// <summary>
    /// Timers owned by a component (each ends when its owner is disabled or destroyed), and
    /// explosions from the pool.
    /// </summary>
    public static class Fu
    {
        public static IDisposable Delay(float timeSec, Action action, Component owner)
        {
            bool done = false;
            return Observable.Interval(TimeSpan.FromSeconds(timeSec))
                .TakeWhile(x => !done)
                .TakeUntilDisable(owner)
                .Subscribe(x =>
                {
                    done = true;
                    action();
                }).AddTo(owner);
        }

        /// <summary>
        /// Runs action count times, every timeSec (the first at once with doOnStart), then compeleteAction.
        /// </summary>
        public static IDisposable DoActionEveryTime(float timeSec, int count, Action action, Action compeleteAction, Component owner, bool doOnStart)
        {
            int done = 0;
            if (doOnStart)
            {
                action();
                done++;
            }
            return Observable.Interval(TimeSpan.FromSeconds(timeSec))
                .TakeWhile(x => done < count)
                .TakeUntilDisable(owner)
                .Subscribe(x =>
                {
                    action();
                    done++;
                }, () => compeleteAction?.Invoke()).AddTo(owner);
        }

        public static IDisposable DoActionEveryTime(float timeSec, int count, Action action, Component owner, bool doOnStart)
        {
            return DoActionEveryTime(timeSec, count, action, null, owner, doOnStart);
        }

        /// <summary>
        /// Spawns an explosion from "ExplosionPool"; a null prefab spawns nothing.
        /// </summary>
        public static void SpawnExplosion(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (prefab == null)
            {
                return;
            }
            PoolManager.Pools["ExplosionPool"].Spawn(prefab.transform, position, rotation, null);
        }

        public static void SpawnExplosion(GameObject prefab, Vector3 position)
        {
            SpawnExplosion(prefab, position, Quaternion.identity);
        }

        public static bool IsPointerOverUIObject()
        {
            return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
        }
    }
}
