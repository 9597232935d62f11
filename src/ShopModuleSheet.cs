/*
 * Serializable module shop row, found by int key through a static dictionary shared by every
 * instance.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class ShopModuleSheet 
{
	public int numberOrder;
	public string name;
	public int gemNumber;
	public int ratio;
	public int moduleNumber;

	private static Dictionary<int, ShopModuleSheet> dictionary = new Dictionary<int, ShopModuleSheet>();


	
	public static ShopModuleSheet Get(int numberOrder)
	{
		return dictionary[numberOrder];
	}
	/// <summary>
	/// Returns the live dictionary, so a caller's edits change what Get finds.
	/// </summary>
	public static Dictionary<int, ShopModuleSheet> GetDictionary()
	{
		return dictionary;
	}


}
