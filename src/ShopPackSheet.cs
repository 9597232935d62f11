/*
 * Serializable shop pack row, found by int key through a static dictionary shared by all
 * instances.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class ShopPackSheet 
{
	public int numberOrder;
	public string name;
	public string description;
	/// <summary>
	/// items and numberOfItems are parallel arrays: entry i of one pairs with entry i of the other.
	/// </summary>
	public string[] items;
	public int[] numberOfItems;
	public string iapPackageName;
	public string packPrice;

	private static Dictionary<int, ShopPackSheet> dictionary = new Dictionary<int, ShopPackSheet>();


	
	public static ShopPackSheet Get(int numberOrder)
	{
		return dictionary[numberOrder];
	}
	public static Dictionary<int, ShopPackSheet> GetDictionary()
	{
		return dictionary;
	}


}
