/*
 * Keeps a trigger volume's set of overlapping colliders current: enter and exit messages that pass
 * HandleCollision's filters go to the generic base's Add and Remove. The 3D variant can also drop
 * colliders that were destroyed or deactivated without sending an exit message. It does this
 * either by polling them in a coroutine every checkDelay seconds (useFiltering) or by attaching an
 * OnDisablePropagatorN to each entering object and removing the object when that component raises
 * Disabled (useOnDisablePropagator). Update starts or stops the polling every frame and forces
 * useFiltering off while useOnDisablePropagator is set. The 2D variant only does the enter and
 * exit bookkeeping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalraRo.Extensions;
using DalraRo.Propagators;
using UnityEngine;
using UnityEngine.Events;

namespace DalraRo.Collisions{

    public abstract class TriggerEventPropagator : TriggerEventPropagator<Collider> {

        [Tooltip("The filtering operation might be expensive if executed too frequently, but it is required when registered objects can become null or inactive without triggering the exit trigger. Use only if necessary, and increase the checkDelay if possible.")]
        public bool useFiltering = false;
        [Tooltip("How long should we wait between filtering checks. Increase to reduce the checks and to increase performance.")]
        public float checkDelay;

        [Tooltip("Add OnDisabledPropagator component to the objects entering the trigger volume. If enabled, filtering is automatically disabled.")]
        public bool useOnDisablePropagator = false;

        protected Coroutine filterRoutine;
        /// <summary>
        /// A scratch list that lets FilterNullsAndInactives collect entries before removing them,
        /// so others is not changed while it is being enumerated; it is cleared after each pass.
        /// </summary>
        protected List<Collider> removables = new List<Collider>();

        private void OnTriggerEnter(Collider other) {
            if(HandleCollision(other)){
                Add(other);
            }
        }

        private void OnTriggerExit(Collider other) {
            if(HandleCollision(other)){
                Remove(other);
            }
        }

        /// <summary>
        /// Stops any running coroutine first so two filter loops never run at once, then starts a
        /// new one only if useFiltering is set.
        /// </summary>
        public void RestartFilterRoutine(){
            StopFilterRoutine();
            if(useFiltering){
                filterRoutine = StartCoroutine(FilterAndCheck());
            }
        }

        public void StopFilterRoutine(){
            if(filterRoutine==null) return;
            StopCoroutine(filterRoutine);
            filterRoutine = null;
        }

        /// <summary>
        /// Runs every frame, so toggling useFiltering or useOnDisablePropagator at runtime starts
        /// or stops the filter coroutine by the next frame.
        /// </summary>
        protected void Update(){
            if(useOnDisablePropagator){
                useFiltering = false;
            }
            if(useFiltering){
                if(filterRoutine == null){
                    filterRoutine = StartCoroutine(FilterAndCheck());
                }
            }
            else if(filterRoutine!=null){
                StopFilterRoutine();
            }
        }

        protected IEnumerator FilterAndCheck(){
            // The wait object is built once per coroutine, so a later change to checkDelay takes
            // effect only after RestartFilterRoutine; for example, checkDelay 0.5 filters about
            // twice a second.
            WaitForSeconds filterWaitTime = new WaitForSeconds(checkDelay);
            while(true){
                // When the set is empty this waits one frame, then still runs the filter; the loop
                // ends only when the coroutine is stopped.
                if(IsEmpty){
                    yield return null;
                }
                FilterNullsAndInactives();
                yield return filterWaitTime;
            }
        }

        protected void FilterNullsAndInactives(){
            if(debug) Debug.LogFormat("[TriggerEventPropagator] ({0}) Filtering...", name);
            foreach(Collider c in others){
                // Under Unity's overloaded equality a destroyed collider compares equal to null,
                // so destroyed and inactive objects are both collected here.
                if(c == null || c.gameObject == null || !c.gameObject.activeInHierarchy){
                    removables.Add(c);
                }
            }
            removables.ForEach((r)=>Remove(r));
            removables.Clear();
        }

        protected void OnOtherDisabled(object sender, EventArgs args){
            if(!useOnDisablePropagator){
                return;
            }
            OnDisablePropagatorN disabled = sender as OnDisablePropagatorN;
            Collider collider = disabled.GetComponent<Collider>();

            if(debug) Debug.LogFormat("[TriggerEventPropagator] ({0}): {1} disabled.", name, collider);

            // The collider is removed only if it is still tracked, so base.Remove is not called
            // for colliders that have already left.
            if(others.Contains(collider)){
                Remove(collider);
            }
        }

        protected override void Add(Collider other) {
            base.Add(other);

            // The handler is attached only if the flag is set when the collider enters; turning
            // the flag on later does not cover colliders that are already inside.
            if(useOnDisablePropagator){
                OnDisablePropagatorN disabled = other.gameObject.GetOrAddComponent<OnDisablePropagatorN>();
                disabled.Disabled += OnOtherDisabled;
            }
        }

        protected override void Remove(Collider other) {
            base.Remove(other);

            // A destroyed collider, whose reference is set but compares equal to null under
            // Unity's equality, returns here before GetComponent is called on it.
            if(!ReferenceEquals(other, null) && other == null) return;

            // Unsubscribing does not depend on useOnDisablePropagator, so handlers attached while
            // the flag was on are released even after it is turned off.
            OnDisablePropagatorN od = other.GetComponent<OnDisablePropagatorN>();
            if(od != null){
                od.Disabled -= OnOtherDisabled;
            }
        }

    }

    /// <summary>
    /// Adds 2D enter and exit bookkeeping only; it has no filtering coroutine and no
    /// OnDisablePropagator support.
    /// </summary>
    public abstract class TriggerEventPropagator2D : TriggerEventPropagator<Collider2D> {

        private void OnTriggerEnter2D(Collider2D other) {
            if(HandleCollision(other)){
                Add(other);
            }
        }

        private void OnTriggerExit2D(Collider2D other) {
            if(HandleCollision(other)){
                Remove(other);
            }
        }
    }

}
