/*
 * Serializable row holding one multiplier per intercept difficulty id, stored in one static
 * dictionary shared by the whole class.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InterceptDifficultySheet
{
    public int id;
    public float multiplier;

    static Dictionary<int, InterceptDifficultySheet> dictionary = new Dictionary<int, InterceptDifficultySheet>();

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException.
    /// </summary>
    public static InterceptDifficultySheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, InterceptDifficultySheet> GetDictionary()
    {
        return dictionary;
    }
}
