/*
 * Turns OnTriggerEnter2D into a C# event: colliders that pass HandleCollision's filters raise
 * TriggerEnter.
 */
using System;
using DalraRo.General;
using DalraRo.Propagators;
using UnityEngine;

namespace DalraRo.Collisions{

    public class TriggerEnterPropagatorN2D : CollisionHandler2D, IMessagePropagatorNative {

        public event Action<Collider2D> TriggerEnter;
 
        private void OnTriggerEnter2D(Collider2D other) {
            HandleCollision(other);
        }

        protected override void OnCollision(Collider2D other){
            TriggerEnter?.Invoke(other);
        }

    }

}
