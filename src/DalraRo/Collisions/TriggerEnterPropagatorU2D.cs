/*
 * Relays filtered OnTriggerEnter2D messages through a serialized ColliderEvent2D, so listeners can
 * be set in the Inspector or added through the TriggerEnter property.
 */
using DalraRo.General;
using DalraRo.Propagators;
using UnityEngine;
using UnityEngine.Events;

namespace DalraRo.Collisions{
    public class TriggerEnterPropagatorU2D : CollisionHandler2D, IMessagePropagatorUnity {

        [SerializeField]
        ColliderEvent2D triggerEnter = new ColliderEvent2D();

        public ColliderEvent2D TriggerEnter => triggerEnter;
 
        private void OnTriggerEnter2D(Collider2D other) {
            HandleCollision(other);
        }

        protected override void OnCollision(Collider2D other){
            TriggerEnter?.Invoke(other);
        }

    }

}
