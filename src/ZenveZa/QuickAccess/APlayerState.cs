using System;
using UnityEngine;

namespace ZenveZa.QuickAccess
{
    /// <summary>
    /// What the plane picked up in this level, and its pickups, effects and callbacks.
    /// </summary>
    public abstract class APlayerState : MonoBehaviour
    {
        public Action<int> onAddStar;
        public Action<int> onPickUpSpecialItem;
        public float itemActiveTime;
        private int _star;

        /// <summary>
        /// Every set raises onAddStar with the change.
        /// </summary>
        public virtual int Star
        {
            get { return _star; }
            set
            {
                var change = value - _star;
                _star = value;
                onAddStar?.Invoke(change);
            }
        }

        public int Gem { get; set; }

        public virtual void PickUpItem(SgkItem item)
        {
        }

        public abstract void PlayFX();

        public abstract void SetShieldActive(float activeTime = 8);

        public abstract void DestroyCallback();

        public abstract void SubscribeCallback();

        public abstract void DestroyWingman();
    }
}
