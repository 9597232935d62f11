using System.Collections.Generic;

/// <summary>
/// One event mode row, keyed by id: the event runs from startTime to endTime (ISO local time).
/// </summary>
[System.Serializable]
public class EventModeConfigSheet
{
    public int id;
    public string startTime;
    public string endTime;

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
