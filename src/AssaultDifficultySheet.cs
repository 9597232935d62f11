/*
 * Serializable row of assault difficulty data, a wave number and multiplier per id, stored in one
 * static dictionary shared by the whole class.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AssaultDifficultySheet
{
    public int id;
    public int wave;
    public float multiplier;

    static Dictionary<int, AssaultDifficultySheet> dictionary = new Dictionary<int, AssaultDifficultySheet>();

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException.
    /// </summary>
    public static AssaultDifficultySheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, AssaultDifficultySheet> GetDictionary()
    {
        return dictionary;
    }
}
