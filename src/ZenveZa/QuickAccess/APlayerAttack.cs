using System;
using UnityEngine;

namespace ZenveZa.QuickAccess
{
    /// <summary>
    /// The plane's attack: the shooting lock, the bullet level a Weapon pickup sets, and the skill.
    /// </summary>
    public abstract class APlayerAttack : MonoBehaviour
    {
        public Action<int> onBulletLevelChange;
        public Action<int> onUseSkill;
        private int _bulletLevel;

        public virtual bool LockShot { get; set; }

        /// <summary>
        /// Every set raises onBulletLevelChange with the change.
        /// </summary>
        public virtual int BulletLevel
        {
            get { return _bulletLevel; }
            set
            {
                var change = value - _bulletLevel;
                _bulletLevel = value;
                onBulletLevelChange?.Invoke(change);
            }
        }

        public virtual void UseSkill(int damage = 500)
        {
            onUseSkill?.Invoke(damage);
        }
    }
}
