/*
 * Turns Unity's OnCollisionEnter2D message into a C# event: the other collider goes through
 * CollisionHandler2D's filters in HandleCollision, and only if it passes does CollisionEnter fire
 * with it.
 */
using System;
using DalraRo.General;
using DalraRo.Propagators;
using UnityEngine;

namespace DalraRo.Collisions{

    public class CollisionEnterPropagatorN2D : CollisionHandler2D, IMessagePropagatorNative {

        public event Action<Collider2D> CollisionEnter;

        private void OnCollisionEnter2D(Collision2D collision) {
            HandleCollision(collision.collider);
        }

        protected override void OnCollision(Collider2D other){
            CollisionEnter?.Invoke(other);
        }

    }

}
