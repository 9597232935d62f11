using System.Collections.Generic;

/// <summary>
/// One daily quest row, keyed by id = the quest type.
/// </summary>
[System.Serializable]
public class DailyQuestSheet
{
    public int id;

    static Dictionary<int, DailyQuestSheet> dictionary = new Dictionary<int, DailyQuestSheet>();

    public static DailyQuestSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, DailyQuestSheet> GetDictionary()
    {
        return dictionary;
    }
}
