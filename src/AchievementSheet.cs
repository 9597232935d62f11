using System.Collections.Generic;

/// <summary>
/// One achievement tier row, keyed by id: the achievement type, its target and reward (negative for gems).
/// </summary>
[System.Serializable]
public class AchievementSheet
{
    public int id;
    public int type;
    public int target;
    public int rewardStar;

    static Dictionary<int, AchievementSheet> dictionary = new Dictionary<int, AchievementSheet>();

    public static AchievementSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, AchievementSheet> GetDictionary()
    {
        return dictionary;
    }
}
