using System.Collections.Generic;
using ZenveZa.QuickAccess;

namespace ZenveZa
{
    /// <summary>
    /// The attack of every plane but the laser one: its guns are the WeaponSystems under it.
    /// </summary>
    public class PlayerAttack : APlayerAttack
    {
        /// <summary>
        /// The enemy bullets on screen: each SgkBullet not tagged "PlayerBullet", while enabled.
        /// </summary>
        public static List<SgkBullet> onScreenBulletList = new List<SgkBullet>();

        public override bool LockShot
        {
            get => base.LockShot;
            set
            {
                base.LockShot = value;
                foreach (var weapon in GetComponentsInChildren<WeaponSystem>())
                {
                    weapon.autoFire = !value;
                }
            }
        }
    }
}
