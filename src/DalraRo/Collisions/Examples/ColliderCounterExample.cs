/*
 * Shows how many colliders a TriggerEventPropagatorN reports by appending the element count of its
 * Others to the Text's starting content whenever its TriggerEnter or TriggerExit fires. Handlers
 * are added in Start and removed in OnDestroy, so the propagator's events keep no reference to a
 * destroyed label.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DalraRo.Collisions.Examples{
    public class ColliderCounterExample : MonoBehaviour {
        public TriggerEventPropagatorN triggerEventPropagator;

        Text text;
        string originalText;
        
        void Start(){
            text = GetComponent<Text>();
            originalText = text.text;

            triggerEventPropagator.TriggerEnter += OnTriggerEntered;
            triggerEventPropagator.TriggerExit += OnTriggerExitted;
        }

        private void OnDestroy() {
            triggerEventPropagator.TriggerEnter -= OnTriggerEntered;
            triggerEventPropagator.TriggerExit -= OnTriggerExitted;
        }

        private void OnTriggerEntered(Collider other) {
            text.text = string.Format("{0}{1}", originalText, triggerEventPropagator.Others.Count());
        }

        private void OnTriggerExitted(Collider other) {
            text.text = string.Format("{0}{1}", originalText, triggerEventPropagator.Others.Count());
        }
    }

}
