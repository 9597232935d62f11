/*
 * Serializable row for the spread weapon sheet, found by int key through a static dictionary
 * shared by all instances.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class SpreadWeaponSheet 
{
	public int id;
	public int level;
	public float multiplier;
	public string info1;
	public string info2;
	public int module;
	public int Gem;

	private static Dictionary<int, SpreadWeaponSheet> dictionary = new Dictionary<int, SpreadWeaponSheet>();


	
	public static SpreadWeaponSheet Get(int id)
	{
		return dictionary[id];
	}
	/// <summary>
	/// Returns the live dictionary, so a caller's edits change what Get finds.
	/// </summary>
	public static Dictionary<int, SpreadWeaponSheet> GetDictionary()
	{
		return dictionary;
	}


}
