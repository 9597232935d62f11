/*
 * Serializable lucky box row with gold, gem, module and ticket ranges plus per-entry arrays for
 * aircraft and wingman crafts, keyed by numberOfder in one private static dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LuckyBoxSheet
{
	public int numberOfder;
	public string kindOfLuckyBox;
	public int minGold;
	public int maxGold;
	public int minGem;
	public int maxGem;
	public int minModule;
	public int maxModule;
	public int percentageTicket;
	public int minTicket;
	public int maxTicket;
	public int[] percentageCraftAircraftX;
	public int[] minCraftAircraftX;
	public int[] maxCraftAircraftX;
	public int[] percentageCraftWingmanX;
	public int[] minCraftWingmanX;
	public int[] maxCraftWingmanX;

	private static Dictionary<int, LuckyBoxSheet> dictionary = new Dictionary<int, LuckyBoxSheet>();

	/// <summary>
	/// Indexes the dictionary directly, so an unknown numberOfder throws KeyNotFoundException.
	/// </summary>
	public static LuckyBoxSheet Get(int numberOfder)
    {
		return dictionary[numberOfder];
    }

	public static Dictionary<int, LuckyBoxSheet> GetDictionary()
    {
		return dictionary;
    }
}
