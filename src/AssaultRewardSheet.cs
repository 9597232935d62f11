/*
 * Serializable row of assault rewards per id (score, gold, module, gem), stored in one static
 * dictionary shared by the whole class.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AssaultRewardSheet
{
    public int id;
    public int score;
    public int gold;
    public int module;
    public int gem;
    
    static Dictionary<int, AssaultRewardSheet> dictionary = new Dictionary<int, AssaultRewardSheet>();

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException rather than
    /// returning null.
    /// </summary>
    public static AssaultRewardSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, AssaultRewardSheet> GetDictionary()
    {
        return dictionary;
    }
}
