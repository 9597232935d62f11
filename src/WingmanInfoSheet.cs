/*
 * Serializable wingman info row with unlock state and prices in gold, gem, craft and IAP, found by
 * int key through a static dictionary shared by all instances.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class WingmanInfoSheet 
{
	public int index;
	public string name;
	public string nameToDisplay;
	public bool isUnlock;
	public int goldToBuy;
	public int gemToBuy;
	public int craftToBuy;
	public string iapPrice;
	public string packageName;

	private static Dictionary<int, WingmanInfoSheet> dictionary = new Dictionary<int, WingmanInfoSheet>();


	
	public static WingmanInfoSheet Get(int index)
	{
		// A missing key throws KeyNotFoundException.
		return dictionary[index];
	}
	public static Dictionary<int, WingmanInfoSheet> GetDictionary()
	{
		return dictionary;
	}


}
