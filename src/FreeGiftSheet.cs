/*
 * Serializable row of free gift gold and gem ratios and min/max ranges, keyed by numberOrder in
 * one static dictionary shared by the whole class.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FreeGiftSheet
{
    public int numberOrder;
    public int ratioGold;
    public int minGold;
    public int maxGold;
    public int ratioGem;
    public int minGem;
    public int maxGem;

    static Dictionary<int, FreeGiftSheet> dictionary = new Dictionary<int, FreeGiftSheet>();

    /// <summary>
    /// Indexes the dictionary directly, so an unknown numberOrder throws KeyNotFoundException.
    /// </summary>
    public static FreeGiftSheet Get(int numberOrder)
    {
        return dictionary[numberOrder];
    }

    public static Dictionary<int, FreeGiftSheet> GetDictionary()
    {
        return dictionary;
    }
}
