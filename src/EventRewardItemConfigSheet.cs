using System.Collections.Generic;

/// <summary>
/// One event reward row, keyed by id, with the points that reach it.
/// </summary>
[System.Serializable]
public class EventRewardItemConfigSheet
{
    public int id;
    public int point;

    static Dictionary<int, EventRewardItemConfigSheet> dictionary = new Dictionary<int, EventRewardItemConfigSheet>();

    public static EventRewardItemConfigSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, EventRewardItemConfigSheet> GetDictionary()
    {
        return dictionary;
    }
}
