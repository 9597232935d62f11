using System.Collections.Generic;

/// <summary>
/// One event mode row, keyed by id.
/// </summary>
[System.Serializable]
public class EventModeConfigSheet
{
    public int id;

    static Dictionary<int, EventModeConfigSheet> dictionary = new Dictionary<int, EventModeConfigSheet>();

    public static EventModeConfigSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, EventModeConfigSheet> GetDictionary()
    {
        return dictionary;
    }
}
