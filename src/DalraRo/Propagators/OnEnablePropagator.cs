/*
 * Announces enabling when Unity calls OnEnable. The N variant raises a C# event, and the U variant
 * invokes a UnityEvent. The first call comes right after Awake, so subscribers added later miss
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DalraRo.Propagators
{
    public class OnEnablePropagatorN : MonoBehaviour, IMessagePropagatorNative
    {
        public event EventHandler Enabled;

        void OnEnable()
        {
            if (Enabled != null) Enabled(this, EventArgs.Empty);
        }
    }

    public class OnEnablePropagatorU : MonoBehaviour, IMessagePropagatorUnity
    {
        [SerializeField]
        private UnityEvent _enabled = new UnityEvent();
        public UnityEvent Enabled => _enabled;

        void OnEnable()
        {
            if (Enabled != null) Enabled.Invoke();
        }
    }
}
