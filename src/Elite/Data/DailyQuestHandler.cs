/*
 * Tracks daily quest progress and pays each finished quest in gems. Awake loads one saved state
 * per DailyQuestType and refreshes its target from DailyQuestSheet. OpenQuest makes a quest count,
 * PlusQuest adds progress to open, unclaimed quests, and ClaimQuest pays through GameUnit once
 * progress reaches the target. ResetQuests clears every quest and sets the completed count back to
 * 0. Each change is saved at once, and everything is saved again on pause and on destroy.
 */
using System;
using BayatGames.SaveGamePro;

namespace Elite.Data
{
    /// <summary>
    /// The daily quests, one DailyQuestImp per DailyQuestType, saved as "DailyQuest_{type}", and
    /// the count of quests claimed today, saved as "DailyQuestComplete". The bars keep and reset
    /// these same objects, so they are never replaced.
    /// </summary>
    public class DailyQuestHandler : PersistentSingleton<DailyQuestHandler>
    {
        private const string KEY_QUEST = "DailyQuest_{0}";
        private const string KEY_COMPLETE = "DailyQuestComplete";

        public static event Action DailyquestCompleted;
        public static event Action<DailyQuestType, int, int> DailyQuestClaimed;
        public static event Action<int> NumberOfMissionCompleteChanged;

        public DailyQuestImp[] dailyQuestImps;

        public int NumberOfMissionComplete { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            // The array has one slot per enum member, nine for now, and slot i stands for
            // (DailyQuestType)i, so the enum's values must run 0, 1, 2 and so on with no gaps.
            dailyQuestImps = new DailyQuestImp[Enum.GetValues(typeof(DailyQuestType)).Length];
            for (int i = 0; i < dailyQuestImps.Length; i++)
            {
                // Formatting an enum gives its name, so slot 3 is stored as
                // "DailyQuest_GoldField".
                string key = string.Format(KEY_QUEST, (DailyQuestType)i);
                dailyQuestImps[i] = SaveGame.Exists(key) ? SaveGame.Load<DailyQuestImp>(key) : new DailyQuestImp();
                // Saved progress keeps its count, but the target always comes from the sheet, so a
                // changed sheet target applies at once. A sheet row must exist for every index.
                dailyQuestImps[i].target = DailyQuestSheet.Get(i).target;
            }
            // This is 0 when the count was never saved.
            NumberOfMissionComplete = SaveGame.Load<int>(KEY_COMPLETE, 0);
        }

        private void Save(DailyQuestType type)
        {
            SaveGame.Save<DailyQuestImp>(string.Format(KEY_QUEST, type), dailyQuestImps[(int)type]);
        }

        private void SaveAll()
        {
            for (int i = 0; i < dailyQuestImps.Length; i++)
            {
                Save((DailyQuestType)i);
            }
        }

        public void ResetQuests()
        {
            foreach (DailyQuestImp quest in dailyQuestImps)
            {
                quest.isOpen = false;
                quest.isClaim = false;
                quest.process = 0;
            }
            SaveAll();
            // Also saves the count and raises NumberOfMissionCompleteChanged.
            ChangeNumberOfMissionComplete(0);
        }

        public void OpenQuest(DailyQuestType type)
        {
            DailyQuestImp quest = dailyQuestImps[(int)type];
            quest.isOpen = true;
            quest.target = DailyQuestSheet.Get((int)type).target;
            Save(type);
        }

        public bool CheckNoQuest()
        {
            // This is true when no quest is open, which is the state just after ResetQuests.
            return !Array.Exists(dailyQuestImps, quest => quest.isOpen);
        }

        /// <summary>
        /// Counts toward an open quest not yet claimed; reaching its target raises DailyquestCompleted.
        /// </summary>
        public void PlusQuest(int amount, DailyQuestType type)
        {
            DailyQuestImp quest = dailyQuestImps[(int)type];
            if (!quest.isOpen || quest.isClaim)
                return;

            // The event fires only when progress crosses the target. With a target of 5, a process
            // of 4 and an amount of 3, the process becomes 7 and the event fires. The next call
            // starts at 7 and does not fire. Progress is not capped at the target.
            bool wasComplete = quest.process >= quest.target;
            quest.process += amount;
            Save(type);
            if (!wasComplete && quest.process >= quest.target)
                DailyquestCompleted?.Invoke();
        }

        public int GetRewardDailyQuest(DailyQuestType type)
        {
            return DailyQuestSheet.Get((int)type).reward;
        }

        /// <summary>
        /// Pays a complete, unclaimed quest's reward in gems.
        /// </summary>
        public void ClaimQuest(DailyQuestType type)
        {
            DailyQuestImp quest = dailyQuestImps[(int)type];
            // A quest that is already claimed, or that has not reached its target, returns without
            // paying.
            if (quest.isClaim || quest.process < quest.target)
                return;

            int reward = GetRewardDailyQuest(type);
            GameUnit.Instance.AddGem(reward);
            quest.isClaim = true;
            Save(type);
            // ClaimQuest does not change NumberOfMissionComplete, so listeners get the count as it
            // stood before the claim.
            DailyQuestClaimed?.Invoke(type, reward, NumberOfMissionComplete);
        }

        public void ChangeNumberOfMissionComplete(int number)
        {
            NumberOfMissionComplete = number;
            SaveGame.Save<int>(KEY_COMPLETE, number);
            NumberOfMissionCompleteChanged?.Invoke(number);
        }

        public bool CheckCanClaim()
        {
            // This requires the quest to be open, in addition to the checks ClaimQuest makes.
            return Array.Exists(dailyQuestImps, quest => quest.isOpen && !quest.isClaim && quest.process >= quest.target);
        }

        private void OnApplicationPause(bool pause)
        {
            // Saves only when the app goes to the background, not when it resumes.
            if (pause)
                SaveAll();
        }

        private void OnDestroy()
        {
            SaveAll();
        }
    }
}
