/*
 * Provides the shared filter for collision and trigger messages. Subclasses pass the other
 * collider to HandleCollision, where Check applies the one-shot, layer-mask and tag tests in that
 * order. Only when all three pass is isLaunched set and the abstract OnCollision called. With
 * autoDestruction the whole GameObject is destroyed afterwards, not just this component.
 * CollisionHandler and CollisionHandler2D close the generic over Collider and Collider2D.
 */
using DalraRo.Extensions;
using UnityEngine;

namespace DalraRo.Collisions {

    public abstract class CollisionHandler<T> : MonoBehaviour where T : Component {
        [Tooltip("Use layer mask to filter the colliders?")]
        public bool useLayerMask = false;
        public LayerMask layerMask;

        [Tooltip("Use a tag to filter the colliders? Not used if left blank.")]
        public string considerOnlyTag;
        [Tooltip("Only the first collision event is launched, others are disgarded.")]
        public bool oneShot = false;
        [Tooltip("Destroys the component after the collision event is launched.")]
        public bool autoDestruction = false;

        protected bool isLaunched = false;

        /// <summary>
        /// Returns whether the collider was accepted, so callers such as the trigger propagators
        /// can update their own state only for colliders that passed.
        /// </summary>
        protected bool HandleCollision(T collider){
            bool ret = Check(collider);
            if(ret){
                isLaunched = true;
                OnCollision(collider);
                if(autoDestruction){
                    Destroy(gameObject);
                }
            }
            return ret;
        }

        protected virtual bool Check(T collider){
            // Once any collider has been accepted, a oneShot handler rejects every later one.
            if(oneShot && isLaunched){
                return false;
            }
            if(useLayerMask && !layerMask.Contains(collider.gameObject.layer)){
                return false;
            }
            // A null or empty considerOnlyTag turns the tag test off.
            if(!string.IsNullOrEmpty(considerOnlyTag) && !collider.CompareTag(considerOnlyTag)){
                return false;
            }
            return true;
        }

        protected abstract void OnCollision(T collider);
    }

    public abstract class CollisionHandler : CollisionHandler<Collider> {}

    public abstract class CollisionHandler2D : CollisionHandler<Collider2D> {}

}
