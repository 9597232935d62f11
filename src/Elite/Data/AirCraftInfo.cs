/*
 * Holds one aircraft's shop price, unlock state and skill ratios as a serializable record. Each
 * constructor fills a different subset of the public fields and leaves the rest at their defaults.
 */
using System;
using UnityEngine;

namespace Elite.Data
{
    [Serializable]
    public class AirCraftInfo
    {
        public string name;
        public string description;
        public int starRank;
        public bool isUnlocked;
        public int starToBuy;
        public int gemToBuy;
        public int craftToBuy;
        public int currentCraft;
        public string packageNameToBuy;
        public float timeCountSkill;
        public float ratioExtraDamage;
        public float ratioExtraFuel;
        public AirCraftInfo()
        {

        }

        /// <summary>
        /// The gold argument is stored in starToBuy. packageNameToBuy and the skill and ratio
        /// fields stay null or 0.
        /// </summary>
        public AirCraftInfo(string name, int rank, string desc, bool isUnlock, int gold, int gem, int craft)
        {

            this.name = name;
            this.starRank = rank;
            this.description = desc;
            this.isUnlocked = isUnlock;
            this.starToBuy = gold;
            this.gemToBuy = gem;
            this.craftToBuy = craft;
        }
        /// <summary>
        /// starRank, craftToBuy and currentCraft stay 0 here. currentCraft is set by neither
        /// constructor.
        /// </summary>
        public AirCraftInfo(string name, string desc, bool isunlock, int star, int gem, string iapName, float timeCountDown,float ratioextradamage, float ratioextrafuel)
        {

            this.name = name;
            this.description = desc;
            this.isUnlocked = isunlock;
            this.starToBuy = star;
            this.gemToBuy = gem;
            this.packageNameToBuy = iapName;
            this.timeCountSkill = timeCountDown;
            this.ratioExtraDamage = ratioextradamage;
            this.ratioExtraFuel = ratioextrafuel;

        }
    }


}
