/*
 * ScriptableObject asset that lists prefabs, each with a preloadAmount count, as serializable
 * PoolItem entries.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace ZenveZa
{
    public class AutoPoolData : ScriptableObject
    {
        public List<PoolItem> poolItemList = new List<PoolItem>();
    }

    [Serializable]
    public class PoolItem
    {
        public Transform prefab;
        public int preloadAmount;
    }
}
