/*
 * Turns Unity's 3D OnCollisionEnter message into a C# event: the other collider goes through
 * CollisionHandler's filters in HandleCollision, and only if it passes does CollisionEnter fire
 * with it.
 */
using System;
using DalraRo.General;
using DalraRo.Propagators;
using UnityEngine;

namespace DalraRo.Collisions{

    public class CollisionEnterPropagatorN : CollisionHandler, IMessagePropagatorNative {

        public event Action<Collider> CollisionEnter;

        private void OnCollisionEnter(Collision collision) {
            HandleCollision(collision.collider);
        }

        protected override void OnCollision(Collider other){
            CollisionEnter?.Invoke(other);
        }

    }

}
