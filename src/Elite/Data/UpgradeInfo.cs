/*
 * Serializable pair of per-level arrays, star and Gem, both sized by the constructor's level
 * count.
 */
using UnityEngine;
using System;

namespace Elite.Data
{
    [Serializable]
    public class UpgradeInfo
    {
        public int[] star;
        public int[] Gem;
        public UpgradeInfo (int maxLevelUpgrade)
        {
            star = new int[maxLevelUpgrade];
            Gem = new int[maxLevelUpgrade];
        }
    }
}
