/*
 * Reads and stores an upgrade level for each AdvancedKind through AntiCheat, using a key chosen by
 * the kind's enum value, and maps those levels onto weapon sheet rows. A level splits into a rank
 * and a sub-rank, with six sub-ranks per rank. The price and multiplier getters switch on the kind
 * to one of four weapon sheets. The CurrentLevel variants pass the stored level in as the row
 * index.
 */
using BayatGames.SaveGamePro;
using UnityEngine;

public class DataUpgradeAdvanced
{
	#region Private Static Variables
	private const int MAX_SUBRANK = 6;

	private const int MAX_RANK = 5;
	#endregion

	#region Static Variables
	/// <summary>
	/// Indexed by (int)kind, so this order must match AdvancedKind's values; a value outside 0 to 4
	/// throws IndexOutOfRangeException.
	/// </summary>
	private static string[] upgradeKeys = new string[]
	{
		"LevelBasic",
		"LevelFocus", "LevelSpread",
		"LevelFlame", "LevelRocket"
	};
	#endregion

	#region Static Functions
	public static int GetLevelDataUpgrade(AdvancedKind kind)
	{
		string key = upgradeKeys[(int)kind];
		// A missing key reads as level 0.
		var value = AntiCheat.GetInt(key, 0);
		// When SaveGame reports no entry for the key, the value just read is written back through
		// AntiCheat.
		if (!SaveGame.Exists(key))
			AntiCheat.SetInt(key, value);

		return value;
	}

	public static void SaveLevelDataUpgrade(AdvancedKind kind, int level)
	{
		string key = upgradeKeys[(int)kind];

		AntiCheat.SetInt(key, level);
	}

	/// <summary>
	/// Level 13 gives rank 13 / 6 = 2, and GetSubRankFromLevel gives sub-rank 13 % 6 = 1.
	/// </summary>
	public static int GetRankFromLevel(int level)
	{
		return level / MAX_SUBRANK;
	}

	public static int GetSubRankFromLevel(int level)
	{
		return level % MAX_SUBRANK;
	}

	public static int GetCurrentRank(AdvancedKind kind)
	{
		var level = GetLevelDataUpgrade(kind);

		return GetRankFromLevel(level);
    }

	public static int GetCurrentSubRank(AdvancedKind kind)
	{
		var level = GetLevelDataUpgrade(kind);

		return GetSubRankFromLevel(level);
	}

	public static int GetLevelCountUpgrade(AdvancedKind kind)
	{
		int count = 0;
		// Kinds without a case here, such as the one keyed "LevelBasic", leave the count at 0.
		switch (kind)
		{
			case AdvancedKind.Focus:
				count = FocusWeaponSheet.GetDictionary().Count;
				break;
			case AdvancedKind.Spread:
				count = SpreadWeaponSheet.GetDictionary().Count;
				break;
			case AdvancedKind.Flame:
				count = FlameWeaponSheet.GetDictionary().Count;
				break;
			case AdvancedKind.Rocket:
				count = RocketWeaponSheet.GetDictionary().Count;
				break;
        }
		return count;
    }

	public static int GetModulePriceFromLevel(AdvancedKind kind, int index)
	{
		var price = 0;
		// Kinds without a case return a price of 0 rather than reading a sheet.
		switch(kind)
		{
			case AdvancedKind.Focus:
				price = FocusWeaponSheet.Get(index).module;
                break;
			case AdvancedKind.Spread:
				price = SpreadWeaponSheet.Get(index).module;
				break;
			case AdvancedKind.Flame:
				price = FlameWeaponSheet.Get(index).module;
				break;
			case AdvancedKind.Rocket:
				price = RocketWeaponSheet.Get(index).module;
                break;
        }
        
		return price;
    }

	public static int GetGemPriceFromLevel(AdvancedKind kind, int index)
	{
		var price = 0;
		switch (kind)
		{
			case AdvancedKind.Focus:
				price = FocusWeaponSheet.Get(index).Gem;
				break;
			case AdvancedKind.Spread:
				price = SpreadWeaponSheet.Get(index).Gem;
				break;
			case AdvancedKind.Flame:
				price = FlameWeaponSheet.Get(index).Gem;
				break;
			case AdvancedKind.Rocket:
				price = RocketWeaponSheet.Get(index).Gem;
				break;
		}

		return price;
	}

	/// <summary>
	/// Same dispatch as the price getters; unmatched kinds yield 0f.
	/// </summary>
	public static float GetMultiplierFromLevel(AdvancedKind kind, int index)
	{
		var multiplier = 0f;
		switch (kind)
		{
			case AdvancedKind.Focus:
				multiplier = FocusWeaponSheet.Get(index).multiplier;
				break;
			case AdvancedKind.Spread:
				multiplier = SpreadWeaponSheet.Get(index).multiplier;
				break;
			case AdvancedKind.Flame:
				multiplier = FlameWeaponSheet.Get(index).multiplier;
				break;
			case AdvancedKind.Rocket:
				multiplier = RocketWeaponSheet.Get(index).multiplier;
				break;
		}

		return multiplier;
	}

	public static int GetModulePriceFromCurrentLevel(AdvancedKind kind)
	{
		// The stored level is used unchanged as the sheet index, so level 0 reads row 0.
		var index = GetLevelDataUpgrade(kind);

		return GetModulePriceFromLevel(kind, index);
	}

	public static int GetGemPriceFromCurrentLevel(AdvancedKind kind)
	{
		var index = GetLevelDataUpgrade(kind);

		return GetGemPriceFromLevel(kind, index);
	}

	public static float GetMultiplierFromCurrentLevel(AdvancedKind kind)
	{
		var index = GetLevelDataUpgrade(kind);

		return GetMultiplierFromLevel(kind, index);
	}
	#endregion
}
