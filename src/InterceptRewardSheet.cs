/*
 * Serializable row of intercept rewards per id (score, gold, module, gem), stored in one static
 * dictionary shared by the whole class.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InterceptRewardSheet
{
    public int id;
    public int score;
    public int gold;
    public int module;
    public int gem;
    
    static Dictionary<int, InterceptRewardSheet> dictionary = new Dictionary<int, InterceptRewardSheet>();

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException rather than
    /// returning null.
    /// </summary>
    public static InterceptRewardSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, InterceptRewardSheet> GetDictionary()
    {
        return dictionary;
    }
}
