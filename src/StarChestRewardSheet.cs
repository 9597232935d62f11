/*
 * Serializable star chest reward row, found by int key through a static dictionary shared by all
 * instances.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class StarChestRewardSheet 
{
	public int id_item;
	public int goldNumber;
	public int gem;
	public int module;

	private static Dictionary<int, StarChestRewardSheet> dictionary = new Dictionary<int, StarChestRewardSheet>();


	
	public static StarChestRewardSheet Get(int id_item)
	{
		// A missing key throws KeyNotFoundException.
		return dictionary[id_item];
	}
	public static Dictionary<int, StarChestRewardSheet> GetDictionary()
	{
		return dictionary;
	}


}
