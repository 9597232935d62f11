/*
 * Serializable spin row, found by int key through a static dictionary shared by every instance.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class SpinSheet 
{
	public int numberOrder;
	public string name;
	public int numberOfItem;
	public int ratioOfItem;

	private static Dictionary<int, SpinSheet> dictionary = new Dictionary<int, SpinSheet>();


	
	public static SpinSheet Get(int numberOrder)
	{
		// A missing key throws KeyNotFoundException.
		return dictionary[numberOrder];
	}
	public static Dictionary<int, SpinSheet> GetDictionary()
	{
		return dictionary;
	}


}
