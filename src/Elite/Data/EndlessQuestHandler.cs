/*
 * Tracks endless-mode progress as a mission number and a running kill count, both persisted
 * through SaveGamePro under two fixed keys. Kills accumulate through AddEnemyKilledByPlayer. Once
 * the count reaches the current mission's target from EndlessMissionInfoSheet, ClaimReward pays
 * stars, raises OnClaimedReward, carries surplus kills forward and advances the mission. Awake
 * seeds the keys on first run and loads both values, and Save writes them back after each change
 * and on quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BayatGames.SaveGamePro;

namespace Elite.Data
{
    public class EndlessQuestHandler : PersistentSingleton<EndlessQuestHandler>
    {
        /// <summary>
        /// -1 means not loaded yet, which the lazy getter below checks; Awake normally replaces it
        /// with the saved value.
        /// </summary>
        private Int32 _currentMission = -1;
        private Int32 _currentEnemy = -1;
        /// <summary>
        /// Starts with an empty handler so raising it needs no null check; it receives the number
        /// of the mission just completed.
        /// </summary>
        public static event Action<int> OnClaimedReward = (int a) => { };

 
        public Int32 CurrentMission
        {
            get
            {
                if(this._currentMission < 0)
                {
                    _currentMission = BayatGames.SaveGamePro.SaveGame.Load<Int32>("EndlessCurrentMission");
                }
                return this._currentMission;

            }
        }

        public Int32 CurrentEnemy
        {
            get
            {
                if(this._currentEnemy < 0)
                {
                    _currentEnemy = BayatGames.SaveGamePro.SaveGame.Load<Int32>("EndlessCurrentEnemyNumber");
                }
                return this._currentEnemy;
            }
        }
        protected override void Awake()
        {
            base.Awake();

            // On first run, seed mission 1 with zero kills so the loads below find both keys.
            if(!BayatGames.SaveGamePro.SaveGame.Exists("EndlessCurrentMission"))
            {
                SaveGame.Save("EndlessCurrentMission", 1);
                SaveGame.Save("EndlessCurrentEnemyNumber", 0);
            }
            _currentMission = SaveGame.Load<Int32>("EndlessCurrentMission");
            _currentEnemy = SaveGame.Load<Int32>("EndlessCurrentEnemyNumber");
        }
        public Int32 GetQuestTarget()
        {
            // Clamps the mission into 1..Count, then reads the sheet entry keyed by mission minus
            // one. With 5 entries, mission 3 reads key 2, and mission 7 is stored back as 5 and
            // reads key 4.
            if(this._currentMission - 1 < 0)
            {
                this._currentMission = 1;
            }
            if(_currentMission - 1 >= EndlessMissionInfoSheet.GetDictionary().Count)
            {
                this._currentMission = EndlessMissionInfoSheet.GetDictionary().Count;
            }
            return EndlessMissionInfoSheet.Get(_currentMission - 1).target;
        }

        public Int32 GetRewardOfCurrentMission()
        {
            if (this._currentMission - 1 < 0)
            {
                this._currentMission = 1;
            }
            if (this._currentMission - 1 >= EndlessMissionInfoSheet.GetDictionary().Count)
            {
                this._currentMission = EndlessMissionInfoSheet.GetDictionary().Count;
            }
            return EndlessMissionInfoSheet.Get(_currentMission - 1).reward;
        }

        public void ClaimReward()
        {
            if (_currentEnemy < GetQuestTarget())
                return;
            GameUnit.Instance.AddStar(GetRewardOfCurrentMission());
            OnClaimedReward(this._currentMission);
            // Surplus kills carry over: a target of 10 with 13 kills leaves 3 toward the next
            // mission. The event above receives the mission number before the increment.
            _currentEnemy = _currentEnemy - GetQuestTarget();
            ++_currentMission;
            Save();
        }

        public void AddEnemyKilledByPlayer(Int32 numberOfEnemy)
        {
            _currentEnemy += numberOfEnemy;
            Save();
        }

        public void Save()
        {
            // Keeps the stored mission at 1 or above.
            if (this._currentMission <= 0)
                this._currentMission = 1;
            SaveGame.Save("EndlessCurrentMission", this._currentMission);
            SaveGame.Save("EndlessCurrentEnemyNumber", this._currentEnemy);
        }
        void OnApplicationQuit()
        {
            Save();
        }
    }
}

[System.Serializable]
public class EndlessMissionInfoSheet
{
    public Int32 numberOrder;
    public Int32 mission;
    public Int32 target;
    public Int32 reward;

    private static Dictionary<Int32, EndlessMissionInfoSheet> dictionary = new Dictionary<Int32, EndlessMissionInfoSheet>();

    public static EndlessMissionInfoSheet Get(Int32 numberOrder)
    {
        return dictionary[numberOrder];
    }
    public static Dictionary<Int32, EndlessMissionInfoSheet> GetDictionary()
    {
        return dictionary;
    }

}
