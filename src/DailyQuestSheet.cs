using System.Collections.Generic;

/// <summary>
/// One daily quest row, keyed by id = the quest type: its target and gem reward.
/// </summary>
[System.Serializable]
public class DailyQuestSheet
{
    public int id;
    public int target;
    public int reward;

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
