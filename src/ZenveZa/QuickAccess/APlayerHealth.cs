using System;
using UnityEngine;

namespace ZenveZa.QuickAccess
{
    /// <summary>
    /// The plane's hit points.
    /// </summary>
    public abstract class APlayerHealth : MonoBehaviour
    {
        public int maxHP;
        public Action<int> onCurrentHPChange;
        private int _currentHP;

        /// <summary>
        /// Every set raises onCurrentHPChange with the new value less the old.
        /// </summary>
        public virtual int CurrentHP
        {
            get { return _currentHP; }
            set
            {
                var change = value - _currentHP;
                _currentHP = value;
                onCurrentHPChange?.Invoke(change);
            }
        }
    }
}
