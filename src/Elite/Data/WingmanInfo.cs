/*
 * Builds a wingman's price and name fields from WingmanInfoSheet row for an aircraft index, and
 * keeps its unlock flag and craft count in a small record persisted with SaveGame under a
 * per-index key. The constructor builds that key and then calls ReadConfig, which loads the saved
 * record or, when none exists, seeds one from the sheet's unlock flag. Unlock and SaveWingman
 * write the record back.
 */
using BayatGames.SaveGamePro;
using System;
using UnityEngine;

namespace Elite.Data
{
    public class WingmanInfo
    {
        /// <summary>
        /// Only these two values are persisted; every other field is re-read from the sheet.
        /// </summary>
        [Serializable]
        class SavableWingmanInfo
        {
            public bool unlocked;
            public int currentCraft;
        }
        public string name;
        public string nameToDisplay;
        public int starToBuy;
        public int gemToBuy;
        public int craftToBuy;
        public int currentWingmanCraft;
        public string packageName;
        public bool isUnlock;

        private SavableWingmanInfo _savable;

        private int _contraintAircraft;
       /// <summary>
       /// For example, index 2 gives key Wingman_2. SetWingman uses the same format, so it writes
       /// the record an instance reads.
       /// </summary>
       protected const string KEY_PREFIX = "Wingman_{0}";
        private string _keyWingman;
        public WingmanInfo(int indexAircraft)
        {
          

            _contraintAircraft = indexAircraft;
            _keyWingman = string.Format(KEY_PREFIX, _contraintAircraft);
            ReadConfig();

        }

        public void ReadConfig()
        {
          var sheetConfig =  WingmanInfoSheet.Get(_contraintAircraft);

            name = sheetConfig.name;
            nameToDisplay = sheetConfig.nameToDisplay;
            starToBuy = sheetConfig.goldToBuy;
            gemToBuy = sheetConfig.gemToBuy;
            craftToBuy = sheetConfig.craftToBuy;
            packageName = sheetConfig.packageName;

            if (SaveGame.Exists(_keyWingman))
            {
                _savable = SaveGame.Load<SavableWingmanInfo>(_keyWingman);
                // A null load falls back to a locked record with zero craft, not to the sheet's
                // unlock flag.
                if (_savable == null)
                {
                    _savable = new SavableWingmanInfo();
                   
                }
            
            }
            else
            {
                _savable = new SavableWingmanInfo();
                _savable.unlocked = sheetConfig.isUnlock;

            }
            isUnlock = _savable.unlocked;
            currentWingmanCraft = _savable.currentCraft;
        }
        public void Unlock()
        {
            // Returns early when already unlocked, so nothing is saved in that case.
            if (isUnlock) return;
            isUnlock = true;
            _savable.currentCraft = currentWingmanCraft;
            _savable.unlocked = true;
            SaveGame.Save<SavableWingmanInfo>(_keyWingman, _savable);

        }
        public void SaveWingman()
        {
            // Only currentCraft is refreshed; unlocked is written as last loaded or set by Unlock.
            _savable.currentCraft = currentWingmanCraft;
            SaveGame.Save<SavableWingmanInfo>(_keyWingman, _savable);
        }
        public static void SetWingman(int index, bool isUnlock,int currentCraft)
        {
            // An existing instance sees this only after it calls ReadConfig again.
            var saveObject = new SavableWingmanInfo();
            saveObject.unlocked = isUnlock;
            saveObject.currentCraft = currentCraft;
            SaveGame.Save<SavableWingmanInfo>(string.Format(KEY_PREFIX, index), saveObject);
        }
    }
}
