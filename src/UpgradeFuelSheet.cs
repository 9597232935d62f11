/*
 * Serializable fuel upgrade row, found by int key through a static dictionary shared by every
 * instance.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class UpgradeFuelSheet 
{
	public int id;
	public int level;
	public int ratioplus;
	public int Hp;
	public int gold;
	public int gem;
	public int id_plane;

	private static Dictionary<int, UpgradeFuelSheet> dictionary = new Dictionary<int, UpgradeFuelSheet>();


	
	public static UpgradeFuelSheet Get(int id)
	{
		// A missing key throws KeyNotFoundException.
		return dictionary[id];
	}
	public static Dictionary<int, UpgradeFuelSheet> GetDictionary()
	{
		return dictionary;
	}


}
