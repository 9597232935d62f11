using PathologicalGames;
using UnityEngine;
using ZenveZa.QuickAccess;

namespace ZenveZa
{
    public enum ItemType
    {
        Star,
        Gem,
        PowerUp,
        Weapon
    }

    /// <summary>
    /// Something the plane picks up: its type and value.
    /// </summary>
    public class SgkItem : MonoBehaviour
    {
        public int value;
        public ItemType itemType;

        /// <summary>
        /// Back to "ItemPool" if it was spawned there.
        /// </summary>
        public virtual void Despawn()
        {
            if (PoolManager.Pools["ItemPool"].IsSpawned(transform))
            {
                PoolManager.Pools["ItemPool"].Despawn(transform);
            }
        }

        public virtual void OnItemHitPlayer()
        {
            Player.State.PickUpItem(this);
        }
    }
}
