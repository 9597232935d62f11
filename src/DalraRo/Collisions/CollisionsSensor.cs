/*
 * Forwards Unity physics trigger and collision messages to subscribers. The N classes raise plain
 * C# events, and the U classes invoke serialized UnityEvents wired in the Inspector.
 * Single-message classes take the Unity callback and pass the collider to HandleCollision on the
 * CollisionHandler base, and their OnCollision override is what raises the event. The two
 * TriggerEvent classes derive from TriggerEventPropagator and only implement the Launch methods
 * that base calls for enter, exit and empty.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

using DalraRo.General;
using DalraRo.Propagators;
using DalraRo.Collisions;

namespace DalraRo.Collisions
{
    public class TriggerEnterPropagatorN : CollisionHandler, IMessagePropagatorNative
    {
        public event Action<Collider> TriggerEnter;
        /// <summary>
        /// Unity calls OnTriggerEnter by name. It goes through HandleCollision rather than raising
        /// directly, so the base class's handling runs before OnCollision is reached.
        /// </summary>
        void OnTriggerEnter(Collider other) => HandleCollision(other);
        protected override void OnCollision(Collider other)
        {
            // A C# event with no subscribers is null, and invoking it would throw, so the check
            // skips raising when nobody listens.
            if (TriggerEnter != null) TriggerEnter(other);
        }
    }
    public class TriggerEventPropagatorN : TriggerEventPropagator, IMessagePropagatorNative
    {
        public event Action<Collider> TriggerEnter;
        public event Action<Collider> TriggerExit;
        /// <summary>
        /// Carries no collider, unlike enter and exit; the base class decides when to launch it.
        /// </summary>
        public event Action TriggerEmpty;
        protected override void LaunchTriggerEnter(Collider collider)
        {
            if (TriggerEnter != null) TriggerEnter(collider);
        }
        protected override void LaunchTriggerExit(Collider collider)
        {
            if (TriggerExit != null) TriggerExit(collider);
        }
        protected override void LaunchTriggerEmpty()
        {
            if (TriggerEmpty != null) TriggerEmpty();
        }
    }
    public class TriggerExitPropagatorN : CollisionHandler, IMessagePropagatorNative
    {
        public event Action<Collider> TriggerExit;
        void OnTriggerExit(Collider other) => HandleCollision(other);
        protected override void OnCollision(Collider other)
        {
            if (TriggerExit != null) TriggerExit(other);
        }
    }

    public class CollisionEnterPropagatorU : CollisionHandler, IMessagePropagatorUnity
    {
        [SerializeField]
        private ColliderEvent collisionEnter = new ColliderEvent();
        public ColliderEvent CollisionEnter => collisionEnter;
        /// <summary>
        /// collision.collider is the other object's collider, so listeners get a Collider just as
        /// the trigger variants give them.
        /// </summary>
        void OnCollisionEnter(Collision collision) => HandleCollision(collision.collider);
        protected override void OnCollision(Collider collider)
        {
            // The field is created by its initializer and kept by serialization, so this check
            // normally passes even with no listeners.
            if (CollisionEnter != null) CollisionEnter.Invoke(collider);
        }
    }
    public class CollisionExitPropagatorU : CollisionHandler, IMessagePropagatorUnity
    {
        [SerializeField]
        private ColliderEvent collisionExit = new ColliderEvent();
        public ColliderEvent CollisionExit => collisionExit;
        void OnCollisionExit(Collision collision) => HandleCollision(collision.collider);
        protected override void OnCollision(Collider collider)
        {
            if (CollisionExit != null) CollisionExit.Invoke(collider);
        }
    }
    public class TriggerEnterPropagatorU : CollisionHandler, IMessagePropagatorUnity
    {
        [SerializeField]
        private ColliderEvent triggerEnter = new ColliderEvent();
        public ColliderEvent TriggerEnter => triggerEnter;
        void OnTriggerEnter(Collider other) => HandleCollision(other);
        protected override void OnCollision(Collider other)
        {
            if (TriggerEnter != null) TriggerEnter.Invoke(other);
        }
    }
    public class TriggerEventPropagatorU : TriggerEventPropagator, IMessagePropagatorUnity
    {
        /// <summary>
        /// Initializers keep these events non-null for components added from code, before any
        /// Inspector data exists.
        /// </summary>
        [SerializeField]
        private ColliderEvent triggerExit = new ColliderEvent();
        public ColliderEvent TriggerExit => triggerExit;
        [SerializeField]
        private ColliderEvent triggerEnter = new ColliderEvent();
        public ColliderEvent TriggerEnter => triggerEnter;
        [SerializeField]
        private UnityEvent triggerEmpty = new UnityEvent();
        public UnityEvent TriggerEmpty => triggerEmpty;
        protected override void LaunchTriggerEnter(Collider collider)
        {
            if (TriggerEnter != null) TriggerEnter.Invoke(collider);
        }
        protected override void LaunchTriggerExit(Collider collider)
        {
            if (TriggerExit != null) TriggerExit.Invoke(collider);
        }
        protected override void LaunchTriggerEmpty()
        {
            if (TriggerEmpty != null) TriggerEmpty.Invoke();
        }
    }
    public class TriggerExitPropagatorU : CollisionHandler, IMessagePropagatorUnity
    {
        [SerializeField]
        private ColliderEvent triggerExit = new ColliderEvent();
        public ColliderEvent TriggerExit => triggerExit;
        void OnTriggerExit(Collider other) => HandleCollision(other);
        protected override void OnCollision(Collider other)
        {
            if (TriggerExit != null) TriggerExit.Invoke(other);
        }
    }
}
