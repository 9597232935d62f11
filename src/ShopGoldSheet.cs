/*
 * Serializable gold shop row, found by int key through a static dictionary shared by all
 * instances.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class ShopGoldSheet 
{
	public int numberOrder;
	public string name;
	public int gemNumber;
	public int ratio;
	public int goldNumber;

	private static Dictionary<int, ShopGoldSheet> dictionary = new Dictionary<int, ShopGoldSheet>();


	
	public static ShopGoldSheet Get(int numberOrder)
	{
		// A missing key throws KeyNotFoundException.
		return dictionary[numberOrder];
	}
	public static Dictionary<int, ShopGoldSheet> GetDictionary()
	{
		return dictionary;
	}


}
