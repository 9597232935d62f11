/*
 * Row type for power-up data, kept in one static dictionary keyed by numberOrder. Get indexes it
 * directly, so an absent key throws KeyNotFoundException. GetDictionary returns the live map
 * itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class PowerUpSheet
{
    public int numberOrder;
    public string name;
    public string type;
    public string description;
    public string vietnameseDescription;
    public int star;

	private static Dictionary<int, PowerUpSheet> dictionary = new Dictionary<int, PowerUpSheet>();

	public static PowerUpSheet Get(int numberOrder)
	{
		return dictionary[numberOrder];
	}

	public static Dictionary<int, PowerUpSheet> GetDictionary()
	{
		return dictionary;
	}
}
