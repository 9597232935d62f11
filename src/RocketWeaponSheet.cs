/*
 * Serializable row of rocket weapon stats per id (level, multiplier, radius, module and Gem
 * costs), stored in one static dictionary shared by the whole class.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RocketWeaponSheet
{
    public int id;
    public int level;
    public float multiplier;
    public float radius;
    public string info2;
    public int module;
    public int Gem;

    static Dictionary<int, RocketWeaponSheet> dictionary = new Dictionary<int, RocketWeaponSheet>();

    /// <summary>
    /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException.
    /// </summary>
    public static RocketWeaponSheet Get(int id)
    {
        return dictionary[id];
    }

    public static Dictionary<int, RocketWeaponSheet> GetDictionary()
    {
        return dictionary;
    }
}
