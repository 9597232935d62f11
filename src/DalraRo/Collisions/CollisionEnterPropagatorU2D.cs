/*
 * Relays filtered OnCollisionEnter2D messages through a serialized ColliderEvent2D, so listeners
 * can be wired in the Inspector as well as from code through the read-only CollisionEnter
 * property.
 */
using DalraRo.General;
using DalraRo.Propagators;
using UnityEngine;

namespace DalraRo.Collisions{

    public class CollisionEnterPropagatorU2D : CollisionHandler2D, IMessagePropagatorUnity {

        [SerializeField]
        ColliderEvent2D collisionEnter = new ColliderEvent2D();

        public ColliderEvent2D CollisionEnter => collisionEnter;
 
        private void OnCollisionEnter2D(Collision2D collision) {
            HandleCollision(collision.collider);
        }

        protected override void OnCollision(Collider2D collider){
            CollisionEnter?.Invoke(collider);
        }

    }

}
