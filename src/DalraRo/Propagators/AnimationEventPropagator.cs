/*
 * Relays animation events to Inspector listeners. An animation clip event can call the
 * AnimationEvent method by name, and it passes the event name to a serializable
 * UnityEvent<string>.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DalraRo.Propagators
{
    public class AnimationEventPropagatorU : MonoBehaviour, IMessagePropagatorUnity
    {
        [SerializeField]
        private AnimationEvent _animationEventLaunched = new AnimationEvent();
        public AnimationEvent AnimationEventLaunched => _animationEventLaunched;

        public void AnimationEvent(string eventName)
        {
            if (AnimationEventLaunched != null) AnimationEventLaunched.Invoke(eventName);
        }
    }

    /// <summary>
    /// Declared in this namespace, this type wins over UnityEngine.AnimationEvent in this file.
    /// </summary>
    [Serializable]
    public class AnimationEvent : UnityEvent<string> { }

    public class AnimationEventArgs : EventArgs
    {
        public readonly string eventName;
        public AnimationEventArgs(string eventName) => this.eventName = eventName;
    }
}
