/*
 * Serializable row of daily ad and purchase counts for free gift chests, found by int key through
 * a static dictionary shared by every instance.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class SupplyFreeGiftChestSheet 
{
	public int numberOrder;
	public int numberAdsGemGoldADay;
	public int numberAdsNormalBoxADay;
	public int numberAd2OpenNormalBox;
	public int numberAdsEpicBoxADay;
	public int numberAd2OpenEpicBox;
	public int gemToBuyNormalBox;
	public int gemToBuyEpicBox;
	public int goldToBuyTicket;

	/// <summary>
	/// One static dictionary serves every instance, so GetDictionary hands out the same object that
	/// Get reads.
	/// </summary>
	private static Dictionary<int, SupplyFreeGiftChestSheet> dictionary = new Dictionary<int, SupplyFreeGiftChestSheet>();


	
	public static SupplyFreeGiftChestSheet Get(int numberOrder)
	{
		// A missing key throws KeyNotFoundException.
		return dictionary[numberOrder];
	}
	public static Dictionary<int, SupplyFreeGiftChestSheet> GetDictionary()
	{
		return dictionary;
	}


}
