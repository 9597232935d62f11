/*
 * Relays filtered OnCollisionExit2D messages through a serialized ColliderEvent2D, so listeners
 * can be wired in the Inspector as well as from code through the read-only CollisionExit property.
 */
using DalraRo.General;
using DalraRo.Propagators;
using UnityEngine;

namespace DalraRo.Collisions{

    public class CollisionExitPropagatorU2D : CollisionHandler2D, IMessagePropagatorUnity {

        [SerializeField]
        ColliderEvent2D collisionExit = new ColliderEvent2D();

        public ColliderEvent2D CollisionExit => collisionExit;
 
        private void OnCollisionExit2D(Collision2D collision) {
            HandleCollision(collision.collider);
        }

        protected override void OnCollision(Collider2D collider){
            CollisionExit?.Invoke(collider);
        }
    }

}
