/*
 * Holds the aircraft sheet rows in a static dictionary keyed by id, which Deserializer fills and
 * which the aircraft handler reads by aircraft kind.
 */
using System.Collections.Generic;

/// <summary>
/// One aircraft row, keyed by id = the aircraft kind.
/// </summary>
[System.Serializable]
public class AirCraftInfoSheet
{
    public int id;
    public string nameToDisplay;
    public int starRank;
    public string description;
    public int goldToBuy;
    public int gemToBuy;
    public int craftToBuy;
    public bool isUnlock;

    static Dictionary<int, AirCraftInfoSheet> dictionary = new Dictionary<int, AirCraftInfoSheet>();

    public static AirCraftInfoSheet Get(int id)
    {
        // Throws KeyNotFoundException for an id with no row, so lookups only work after the sheets
        // are loaded.
        return dictionary[id];
    }

    public static Dictionary<int, AirCraftInfoSheet> GetDictionary()
    {
        return dictionary;
    }
}
