/*
 * Serializable row of flame weapon stats per id (level, multiplier, range, module and Gem costs),
 * stored in one static dictionary shared by the whole class.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FlameWeaponSheet
{
    public int id;
    public int level;
    public float multiplier;
    public float range;
    public string info2;
    public int module;
    public int Gem;

    static Dictionary<int, FlameWeaponSheet> dictionary = new Dictionary<int, FlameWeaponSheet>();

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException.
    /// </summary>
    public static FlameWeaponSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, FlameWeaponSheet> GetDictionary()
    {
        return dictionary;
    }
}
