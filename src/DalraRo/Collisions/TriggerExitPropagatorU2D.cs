/*
 * Relays filtered OnTriggerExit2D messages through a serialized ColliderEvent2D that can be wired
 * in the Inspector or through the TriggerExit property.
 */
using DalraRo.General;
using DalraRo.Propagators;
using UnityEngine;

namespace DalraRo.Collisions{

    public class TriggerExitPropagatorU2D : CollisionHandler2D, IMessagePropagatorUnity {

        [SerializeField]
        ColliderEvent2D triggerExit = new ColliderEvent2D();

        public ColliderEvent2D TriggerExit => triggerExit;
 
        private void OnTriggerExit2D(Collider2D other) {
            HandleCollision(other);
        }

        protected override void OnCollision(Collider2D other){
            TriggerExit?.Invoke(other);
        }

    }

}
