/*
 * Exposes the 2D trigger bookkeeping as C# events: the overrides of the base's LaunchTrigger hooks
 * raise TriggerEnter, TriggerExit and TriggerEmpty, and the null-conditional invoke makes it
 * harmless to have no subscribers.
 */
using System;
using DalraRo.Propagators;
using UnityEngine;
using UnityEngine.Events;

namespace DalraRo.Collisions{
    public class TriggerEventPropagatorN2D : TriggerEventPropagator2D, IMessagePropagatorNative {

        public event Action<Collider2D> TriggerEnter;
        public event Action<Collider2D> TriggerExit;
        public event Action TriggerEmpty;

        protected override void LaunchTriggerEnter(Collider2D collider){
            TriggerEnter?.Invoke(collider);
        }

        protected override void LaunchTriggerExit(Collider2D collider) {
            TriggerExit?.Invoke(collider);
        }

        protected override void LaunchTriggerEmpty(){
            TriggerEmpty?.Invoke();
        }

    }

}
