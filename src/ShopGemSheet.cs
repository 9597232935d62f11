/*
 * Serializable gem shop row, found by int key through a static dictionary shared by every
 * instance.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class ShopGemSheet 
{
	public int numberOrder;
	public string name;
	public int gemNumber;
	public string packageName;
	public bool isRemoveAds;
	public string gemPrice;

	private static Dictionary<int, ShopGemSheet> dictionary = new Dictionary<int, ShopGemSheet>();


	
	public static ShopGemSheet Get(int numberOrder)
	{
		// A missing key throws KeyNotFoundException.
		return dictionary[numberOrder];
	}
	public static Dictionary<int, ShopGemSheet> GetDictionary()
	{
		return dictionary;
	}


}
