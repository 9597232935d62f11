/*
 * Announces destruction when Unity calls OnDestroy. The N variant raises a C# event with itself as
 * sender, and the U variant invokes an Inspector-configured UnityEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DalraRo.Propagators
{
    public class OnDestroyPropagatorN : MonoBehaviour, IMessagePropagatorNative
    {
        public event EventHandler Destroyed;

        void OnDestroy()
        {
            // There is no payload, so EventArgs.Empty is passed.
            if (Destroyed != null) Destroyed(this, EventArgs.Empty);
        }
    }

    public class OnDestroyPropagatorU : MonoBehaviour, IMessagePropagatorUnity
    {
        [SerializeField]
        private UnityEvent _destroyed = new UnityEvent();
        public UnityEvent Destroyed => _destroyed;

        void OnDestroy()
        {
            if (Destroyed != null) Destroyed.Invoke();
        }
    }
}
