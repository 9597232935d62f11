using System;

namespace Elite.Data
{
    /// <summary>
    /// One achievement's progress: the running count, the tier reached (an index into its rows of
    /// AchievementSheet) and that tier's reward, negative for gems.
    /// </summary>
    [Serializable]
    public class AchievementImp
    {
        public int numberCurrentOfAchievement;
        public int tier;
        public int rewardStar;
    }
}
