/*
 * Serializable state of one aircraft and its wingman: unlock flags, current craft values and three
 * upgrade levels.
 */
using System;

namespace Squadron1943.Network
{
    [Serializable]
    public class PlayerAircraft
    {
        public bool isUnlockAircraft;
        public int currentACCraft;

        public bool isUnlockWingman;
        public int currentWMCraft;

        public int damageLv;
        public int fuelLv;
        public int wingmanLv;

        /// <summary>
        /// DictionaryUtils.Decode creates objects with Activator.CreateInstance, which needs this
        /// parameterless constructor.
        /// </summary>
        public PlayerAircraft()
        {
        }

        public PlayerAircraft(bool isUnlockAC, int currentACCraft, bool isUnlockWM, int currentWMCraft)
        {
            this.isUnlockAircraft = isUnlockAC;
            this.currentACCraft = currentACCraft;
            // A wingman is never marked unlocked while its aircraft is locked; for example,
            // (false, 3, true, 1) stores isUnlockWingman false. currentWMCraft is kept either way.
            if (!this.isUnlockAircraft)
            {
                this.isUnlockWingman = false;
            }
            else
            {
                this.isUnlockWingman = isUnlockWM;
            }
            this.currentWMCraft = currentWMCraft;
        }

        public PlayerAircraft(bool isUnlockAC, int currentACCraft, bool isUnlockWM, int currentWMCraft, int damageLv, int fuelLv, int wingmanLv) : this(isUnlockAC, currentACCraft, isUnlockWM, currentWMCraft)
        {
            this.damageLv = damageLv;
            this.fuelLv = fuelLv;
            this.wingmanLv = wingmanLv;
        }
    }
}
