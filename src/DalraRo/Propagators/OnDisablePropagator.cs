/*
 * Announces disabling when Unity calls OnDisable. Unity also calls OnDisable before OnDestroy when
 * the component is destroyed. The N variant raises a C# event, and the U variant invokes a
 * UnityEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DalraRo.Propagators
{
    public class OnDisablePropagatorN : MonoBehaviour, IMessagePropagatorNative
    {
        public event EventHandler Disabled;

        void OnDisable()
        {
            if (Disabled != null) Disabled(this, EventArgs.Empty);
        }
    }

    public class OnDisablePropagatorU : MonoBehaviour, IMessagePropagatorUnity
    {
        [SerializeField]
        private UnityEvent _disabled = new UnityEvent();
        public UnityEvent Disabled => _disabled;

        void OnDisable()
        {
            if (Disabled != null) Disabled.Invoke();
        }
    }
}
