using System.Collections.Generic;

/// <summary>
/// One achievement tier row, keyed by id.
/// </summary>
[System.Serializable]
public class AchievementSheet
{
    public int id;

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
