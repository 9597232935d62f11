/*
 * Turns OnTriggerExit2D into a C# event: colliders that pass HandleCollision's filters raise
 * TriggerExit.
 */
using System;
using DalraRo.General;
using DalraRo.Propagators;
using UnityEngine;

namespace DalraRo.Collisions{

    public class TriggerExitPropagatorN2D : CollisionHandler2D, IMessagePropagatorNative {

        public event Action<Collider2D> TriggerExit;
 
        private void OnTriggerExit2D(Collider2D other) {
            HandleCollision(other);
        }

        protected override void OnCollision(Collider2D other){
            TriggerExit?.Invoke(other);
        }

    }

}
