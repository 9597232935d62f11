/*
 * Builds the ten aircraft at Awake by joining each sheet row with its saved unlock flag and craft
 * count, then creates the matching wingmen. Unlocks and craft changes are saved at once under the
 * per-kind key, and events tell listeners when the chosen aircraft changes or an aircraft is
 * unlocked. The chosen kind exists only in the save, so the static getter works without an
 * instance.
 */
using System;
using BayatGames.SaveGamePro;

namespace Elite.Data
{
    /// <summary>
    /// The player's aircraft and their wingmen, one of each per AirCraftKind row of the sheets.
    /// Each aircraft's unlock flag and collected craft are saved as "AirCraft_{kind}", the chosen
    /// aircraft as "ChoosingAirCraft". Built in Awake, so the sheets must be loaded first.
    /// </summary>
    public class AirCraftHandler : PersistentSingleton<AirCraftHandler>
    {
        /// <summary>
        /// Awake reads sheet ids 0 to 9, so each of them needs a row or AirCraftInfoSheet.Get
        /// throws.
        /// </summary>
        private const int NUMBER_OF_AIRCRAFT = 10;
        private const string KEY_AIRCRAFT = "AirCraft_{0}";
        private const string KEY_CHOOSING = "ChoosingAirCraft";
        private const string COMING_SOON = "Coming Soon";

        [Serializable]
        class SavableAirCraftInfo
        {
            public bool unlocked;
            public int currentCraft;
        }

        public static event Action OnCurrentAircraftChange;
        public static event Action<AirCraftKind> UnlockAirCraftSuccess;

        private AirCraftInfo[] aircrafts;
        private WingmanInfo[] wingmans;

        protected override void Awake()
        {
            base.Awake();
            aircrafts = new AirCraftInfo[NUMBER_OF_AIRCRAFT];
            for (int i = 0; i < NUMBER_OF_AIRCRAFT; i++)
            {
                AirCraftInfoSheet sheet = AirCraftInfoSheet.Get(i);
                string key = string.Format(KEY_AIRCRAFT, i);
                // Without a save, the unlock flag comes from the sheet and the craft count starts
                // at 0.
                SavableAirCraftInfo saved = SaveGame.Exists(key)
                    ? SaveGame.Load<SavableAirCraftInfo>(key)
                    : new SavableAirCraftInfo { unlocked = sheet.isUnlock };
                aircrafts[i] = new AirCraftInfo(sheet.nameToDisplay, sheet.starRank, sheet.description, saved.unlocked, sheet.goldToBuy, sheet.gemToBuy, sheet.craftToBuy);
                aircrafts[i].currentCraft = saved.currentCraft;
            }
            ReloadListWingman();
        }

        #region Aircraft

        public static AirCraftKind GetChoosingAirCraftOnGamePlay()
        {
            // Reads kind 0 when nothing has been chosen yet.
            return (AirCraftKind)SaveGame.Load<int>(KEY_CHOOSING, 0);
        }

        public AirCraftKind GetChoosingAirCraft()
        {
            return GetChoosingAirCraftOnGamePlay();
        }

        public void ChooseAirCraft(AirCraftKind kind)
        {
            AirCraftKind previous = GetChoosingAirCraft();
            SaveGame.Save<int>(KEY_CHOOSING, (int)kind);
            // Choosing the aircraft that is already chosen still saves it but raises no event.
            if (previous != kind)
                OnCurrentAircraftChange?.Invoke();
        }

        public AirCraftInfo GetAirCraft(AirCraftKind kind)
        {
            return aircrafts[(int)kind];
        }

        public AirCraftInfo GetCurrentAircraft()
        {
            return GetAirCraft(GetChoosingAirCraft());
        }

        public int GetCurrentPlaneCraft(AirCraftKind kind)
        {
            return GetAirCraft(kind).currentCraft;
        }

        public void MinusPlaneCraft(AirCraftKind kind, int amount, Action onDone)
        {
            AirCraftInfo air = GetAirCraft(kind);
            // With too little craft this returns without calling onDone and without any failure
            // callback, unlike MinusWingmanCraft.
            if (air.currentCraft < amount)
                return;

            air.currentCraft -= amount;
            SaveAirCraft((int)kind, air);
            onDone?.Invoke();
        }

        public void UnlockAirCraft(AirCraftKind kind)
        {
            AirCraftInfo air = GetAirCraft(kind);
            // Unlocking an aircraft that is already owned saves it again and still raises
            // UnlockAirCraftSuccess.
            air.isUnlocked = true;
            SaveAirCraft((int)kind, air);
            UnlockAirCraftSuccess?.Invoke(kind);
        }

        /// <summary>
        /// True when every aircraft but the coming-soon ones is owned.
        /// </summary>
        public bool IsUnlockAllAircaft()
        {
            // Matched by display name, so any aircraft whose sheet name is "Coming Soon" counts as
            // owned.
            return Array.TrueForAll(aircrafts, air => air.isUnlocked || air.name == COMING_SOON);
        }

        /// <summary>
        /// The highest (largest) or lowest locked kind below count, -1 when all of them are owned.
        /// </summary>
        public int GetLargestAircraftLocked(int count, bool largest)
        {
            int found = -1;
            // Bounded by both count and the array size. For example, with kinds 0 to 2 unlocked
            // and 3 to 9 locked, count 6 gives 5 when largest and 3 otherwise.
            for (int i = 0; i < count && i < NUMBER_OF_AIRCRAFT; i++)
            {
                if (aircrafts[i].isUnlocked)
                    continue;
                found = i;
                if (!largest)
                    break;
            }
            return found;
        }

        private static void SaveAirCraft(int index, AirCraftInfo air)
        {
            // Writes a new record from the values in memory, so the unlock flag and craft count
            // are always saved together.
            SaveGame.Save<SavableAirCraftInfo>(string.Format(KEY_AIRCRAFT, index), new SavableAirCraftInfo { unlocked = air.isUnlocked, currentCraft = air.currentCraft });
        }

        /// <summary>
        /// Writes an aircraft and its wingman to the save; works with no handler up.
        /// </summary>
        public static void SaveAircraftAndWingman(int index, AirCraftInfo air, bool wingmanUnlocked, int wingmanCraft)
        {
            SaveAirCraft(index, air);
            // The wingman is written through WingmanInfo's static SetWingman, which is why this
            // method needs no handler instance.
            WingmanInfo.SetWingman(index, wingmanUnlocked, wingmanCraft);
        }

        #endregion

        #region Wingman

        /// <summary>
        /// Replaces the whole array, so any WingmanInfo fetched before the call is no longer the
        /// one this handler returns.
        /// </summary>
        public void ReloadListWingman()
        {
            wingmans = new WingmanInfo[NUMBER_OF_AIRCRAFT];
            for (int i = 0; i < NUMBER_OF_AIRCRAFT; i++)
            {
                wingmans[i] = new WingmanInfo(i);
            }
        }

        public WingmanInfo GetWingmanInfo(AirCraftKind kind)
        {
            return wingmans[(int)kind];
        }

        public int GetCurrentWingmanCraft(AirCraftKind kind)
        {
            return GetWingmanInfo(kind).currentWingmanCraft;
        }

        public void MinusWingmanCraft(AirCraftKind kind, int amount, Action onDone, Action onFail)
        {
            WingmanInfo wingman = GetWingmanInfo(kind);
            // With too little craft, onFail runs and neither the count nor the save changes.
            if (wingman.currentWingmanCraft < amount)
            {
                onFail?.Invoke();
                return;
            }

            wingman.currentWingmanCraft -= amount;
            wingman.SaveWingman();
            onDone?.Invoke();
        }

        public void UnlockWingmanKind(int kind)
        {
            wingmans[kind].Unlock();
        }

        public void UnlockWingmanKind(AirCraftKind kind)
        {
            UnlockWingmanKind((int)kind);
        }

        public bool IsCurrentWingmanUnlocked()
        {
            // True only when the chosen aircraft and the wingman of that same kind are both
            // unlocked.
            return GetCurrentAircraft().isUnlocked && GetWingmanInfo(GetChoosingAirCraft()).isUnlock;
        }

        #endregion
    }
}
