/*
 * Serializable row of mission completion rewards per id and level, with separate gold, gem and
 * module amounts for the normal, hard and crazy modes, stored in one static dictionary shared by
 * the whole class.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RewardWhenCompleteMissionSheet
{
    public int id;
    public int level;
    public int normal_gold;
    public int normal_gem;
    public int normal_module;
    public int hard_gold;
    public int hard_gem;
    public int hard_module;
    public int crazy_gold;
    public int crazy_gem;
    public int crazy_module;

    static Dictionary<int, RewardWhenCompleteMissionSheet> dictionary = new Dictionary<int, RewardWhenCompleteMissionSheet>();

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException.
    /// </summary>
    public static RewardWhenCompleteMissionSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, RewardWhenCompleteMissionSheet> GetDictionary()
    {
        return dictionary;
    }
}
