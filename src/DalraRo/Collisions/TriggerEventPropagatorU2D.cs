/*
 * Implements the same three hooks as the native 2D propagator, but raises them through serialized
 * UnityEvents. Listeners can therefore be assigned in the Inspector. The fields are initialised
 * inline, and read-only properties let code add listeners without being able to replace the
 * events.
 */
using DalraRo.General;
using DalraRo.Propagators;
using UnityEngine;
using UnityEngine.Events;

namespace DalraRo.Collisions{
    public class TriggerEventPropagatorU2D : TriggerEventPropagator2D, IMessagePropagatorUnity {

        [SerializeField]
        ColliderEvent2D triggerExit = new ColliderEvent2D();
        [SerializeField]
        ColliderEvent2D triggerEnter = new ColliderEvent2D();
        [SerializeField]
        UnityEvent triggerEmpty = new UnityEvent();

        public ColliderEvent2D TriggerExit => triggerExit;
        public ColliderEvent2D TriggerEnter => triggerEnter;
        public UnityEvent TriggerEmpty => triggerEmpty;

        protected override void LaunchTriggerEnter(Collider2D collider){
            TriggerEnter?.Invoke(collider);
        }

        protected override void LaunchTriggerExit(Collider2D collider){
            TriggerExit?.Invoke(collider);
        }

        protected override void LaunchTriggerEmpty(){
            TriggerEmpty?.Invoke();
        }
    }

}
