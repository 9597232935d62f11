/*
 * Turns Unity's 3D OnCollisionExit message into a C# event: the other collider goes through
 * CollisionHandler's filters in HandleCollision, and only if it passes does CollisionExit fire
 * with it.
 */
using System;
using DalraRo.General;
using DalraRo.Propagators;
using UnityEngine;

namespace DalraRo.Collisions{

    public class CollisionExitPropagatorN : CollisionHandler, IMessagePropagatorNative {

        public event Action<Collider> CollisionExit;
 
        private void OnCollisionExit(Collision collision) {
            HandleCollision(collision.collider);
        }

        protected override void OnCollision(Collider other){
            CollisionExit?.Invoke(other);
        }
    }

}
