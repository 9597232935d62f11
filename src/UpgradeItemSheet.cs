/*
 * Serializable item upgrade row, found by int key through a static dictionary shared by every
 * instance.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class UpgradeItemSheet 
{
	public int id;
	public int level;
	public float Ratio;
	public float Times;
	public int gold;
	public int gem;
	public int id_plane;

	private static Dictionary<int, UpgradeItemSheet> dictionary = new Dictionary<int, UpgradeItemSheet>();


	
	public static UpgradeItemSheet Get(int id)
	{
		// A missing key throws KeyNotFoundException.
		return dictionary[id];
	}
	public static Dictionary<int, UpgradeItemSheet> GetDictionary()
	{
		return dictionary;
	}


}
