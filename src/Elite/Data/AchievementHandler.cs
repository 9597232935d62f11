/*
 * Loads each achievement's saved progress at Awake and splits the sheet rows into one tier list
 * per type, with both arrays indexed by the enum value. PlusAchievement raises the running count
 * and fires AchievementComplete when a tier first becomes claimable. ClaimAchivement pays the
 * current tier and advances it. The sheets must be loaded before Awake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BayatGames.SaveGamePro;

namespace Elite.Data
{
    /// <summary>
    /// The achievements, one AchievementImp per AchievementType, saved as "Achievement_{type}". A
    /// type's tiers are its AchievementSheet rows in key order; claiming a tier pays it and moves
    /// to the next, keeping the running count. A claimed last tier stays done.
    /// </summary>
    public class AchievementHandler : PersistentSingleton<AchievementHandler>
    {
        private const string KEY_ACHIEVEMENT = "Achievement_{0}";

        public static event Action AchievementComplete;
        public static event Action AchievementClaim;

        public AchievementImp[] achievements;

        private List<AchievementSheet>[] tiers;

        protected override void Awake()
        {
            base.Awake();
            int count = Enum.GetValues(typeof(AchievementType)).Length;
            achievements = new AchievementImp[count];
            tiers = new List<AchievementSheet>[count];
            for (int i = 0; i < count; i++)
            {
                // Sorting by key before filtering puts the tiers in ascending id order; for
                // example, rows 7, 1, 3 of one type become tiers 1, 3, 7.
                tiers[i] = AchievementSheet.GetDictionary().OrderBy(row => row.Key).Select(row => row.Value).Where(row => row.type == i).ToList();
                string key = string.Format(KEY_ACHIEVEMENT, (AchievementType)i);
                // A fresh progress takes its reward from the first tier, so every type needs at
                // least one sheet row.
                achievements[i] = SaveGame.Exists(key) ? SaveGame.Load<AchievementImp>(key) : new AchievementImp { rewardStar = tiers[i][0].rewardStar };
            }
        }

        private AchievementSheet CurrentTier(AchievementType type)
        {
            List<AchievementSheet> rows = tiers[(int)type];
            // Clamped to the last tier, so a finished achievement keeps its final target and
            // reward; with 3 tiers and tier 3, index 2 is used.
            return rows[Math.Min(achievements[(int)type].tier, rows.Count - 1)];
        }

        private bool IsDone(AchievementType type)
        {
            return achievements[(int)type].tier >= tiers[(int)type].Count;
        }

        private bool CanClaim(AchievementType type)
        {
            return !IsDone(type) && achievements[(int)type].numberCurrentOfAchievement >= GetNumberOfMission(type);
        }

        private void Save(AchievementType type)
        {
            SaveGame.Save<AchievementImp>(string.Format(KEY_ACHIEVEMENT, type), achievements[(int)type]);
        }

        public void PlusAchievement(AchievementType type, int amount = 1)
        {
            // Comparing claimability before and after the add fires AchievementComplete only on
            // the change to claimable, not on every later increment.
            bool couldClaim = CanClaim(type);
            achievements[(int)type].numberCurrentOfAchievement += amount;
            Save(type);
            if (!couldClaim && CanClaim(type))
                AchievementComplete?.Invoke();
        }

        public int GetNumberOfMission(AchievementType type)
        {
            return CurrentTier(type).target;
        }

        public int GetNumberOfReward(AchievementType type)
        {
            return Math.Abs(CurrentTier(type).rewardStar);
        }

        public void ClaimAchivement(AchievementType type)
        {
            if (!CanClaim(type))
                return;

            AchievementImp achievement = achievements[(int)type];
            // The sign picks the currency: -5 adds 5 gems, and 200 adds 200 stars.
            int reward = CurrentTier(type).rewardStar;
            if (reward < 0)
                GameUnit.Instance.AddGem(-reward);
            else
                GameUnit.Instance.AddStar(reward);

            achievement.tier++;
            // After the last tier CurrentTier clamps, so rewardStar repeats the last tier's value.
            achievement.rewardStar = CurrentTier(type).rewardStar;
            Save(type);
            AchievementClaim?.Invoke();
        }

        public bool CheckCanClaim()
        {
            for (int i = 0; i < achievements.Length; i++)
            {
                if (CanClaim((AchievementType)i))
                    return true;
            }
            return false;
        }
    }
}
