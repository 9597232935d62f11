/*
 * Serializable wingman upgrade row, found by int key through a static dictionary shared by every
 * instance.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public class UpgradeWingManSheet 
{
	public int id;
	public int level;
	public float Ratio;
	public float bulletNumber;
	public int gold;
	public int gem;
	public int dps;
	public int id_plane;

	private static Dictionary<int, UpgradeWingManSheet> dictionary = new Dictionary<int, UpgradeWingManSheet>();


	
	public static UpgradeWingManSheet Get(int id)
	{
		return dictionary[id];
	}
	/// <summary>
	/// Returns the live dictionary, so a caller's edits change what Get finds.
	/// </summary>
	public static Dictionary<int, UpgradeWingManSheet> GetDictionary()
	{
		return dictionary;
	}


}
