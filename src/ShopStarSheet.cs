/*
 * Row type for star shop entries, kept in one static dictionary keyed by numberOrder. Get throws
 * KeyNotFoundException for an absent key, and GetDictionary returns the live map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShopStarSheet
{
    public int numberOrder;
    public string name;
    public int gemNumber;
    public int ratio;
    public int starNumber;

	private static Dictionary<int, ShopStarSheet> dictionary = new Dictionary<int, ShopStarSheet>();

	public static ShopStarSheet Get(int numberOrder)
	{
		return dictionary[numberOrder];
	}

	public static Dictionary<int, ShopStarSheet> GetDictionary()
	{
		return dictionary;
	}
}
