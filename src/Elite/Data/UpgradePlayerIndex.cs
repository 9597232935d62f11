/*
 * Serializable record for one upgrade entry: a name, an UpgradeKind, a rank, a subRank and a
 * description text.
 */
using UnityEngine;
using System;

namespace Elite.Data
{
    [Serializable]
    public class UpgradePlayerIndex
    {
        public string name;
        public UpgradeKind kind;
        public int rank;
        public int subRank;
        public string description;
        /// <summary>
        /// Leaves every field at its default; the other constructor copies its five arguments, with
        /// des stored in description.
        /// </summary>
        public UpgradePlayerIndex()
        {

        }
        public UpgradePlayerIndex(string name, UpgradeKind kind, int rank, int subRank, string des)
        {
            this.name = name;
            this.kind = kind;
            this.rank = rank;
            this.subRank = subRank;
            this.description = des;
        }
    }
}
