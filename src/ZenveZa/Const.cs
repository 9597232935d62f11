/*
 * Gives the root transforms of two named pools from the pool manager.
 */
using PathologicalGames;
using UnityEngine;

namespace ZenveZa
{
    public static class Const
    {
        public static Transform EnemyPoolTransform
        {
            // Looked up on every read, not cached.
            get { return PoolManager.Pools["EnemyPool"].transform; }
        }

        public static Transform ExplosionPoolTransform
        {
            get { return PoolManager.Pools["ExplosionPool"].transform; }
        }
    }
}
