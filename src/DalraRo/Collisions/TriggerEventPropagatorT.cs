using System.Collections.Generic;
using UnityEngine;

namespace DalraRo.Collisions
{
    /// <summary>
    /// The colliders inside a trigger. Add and Remove keep the set and launch the enter, exit and
    /// empty events; the callers add or remove once HandleCollision has passed the filters.
    /// </summary>
    public abstract class TriggerEventPropagator<T> : CollisionHandler<T> where T : Component
    {
        public bool debug;

        protected HashSet<T> others = new HashSet<T>();

        public IEnumerable<T> Others
        {
            get { return others; }
        }

        public bool IsEmpty
        {
            get { return others.Count == 0; }
        }

        /// <summary>
        /// A collider already inside changes nothing.
        /// </summary>
        protected virtual void Add(T other)
        {
            if (others.Add(other))
            {
                LaunchTriggerEnter(other);
            }
        }

        /// <summary>
        /// A destroyed collider is still removed: the set holds the object itself.
        /// </summary>
        protected virtual void Remove(T other)
        {
            if (!others.Remove(other))
            {
                return;
            }
            LaunchTriggerExit(other);
            if (others.Count == 0)
            {
                LaunchTriggerEmpty();
            }
        }

        protected abstract void LaunchTriggerEnter(T other);

        protected abstract void LaunchTriggerExit(T other);

        protected abstract void LaunchTriggerEmpty();

        protected override void OnCollision(T other)
        {
        }
    }
}
