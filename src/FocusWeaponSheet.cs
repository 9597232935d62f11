/*
 * Serializable row of focus weapon stats per id (level, multiplier, text fields, module and Gem
 * costs), stored in one static dictionary shared by the whole class.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FocusWeaponSheet
{
    public int id;
    public int level;
    public float multiplier;
    public string info1;
    public string info2;
    public int module;
    public int Gem;

    static Dictionary<int, FocusWeaponSheet> dictionary = new Dictionary<int, FocusWeaponSheet>();

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException.
    /// </summary>
    public static FocusWeaponSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, FocusWeaponSheet> GetDictionary()
    {
        return dictionary;
    }
}
