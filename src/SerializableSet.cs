/*
 * ScriptableObject asset that holds one array of rows for each data sheet type, from achievements
 * and shop items to weapons, upgrades and mode configs. The class is Serializable, derives from
 * ScriptableObject, and each row class is Serializable, so Unity stores these public arrays inside
 * the asset.
 */
using System;
using UnityEngine;
[System.Serializable]
public class SerializableSet : ScriptableObject
{
   public AchievementSheet[] Achievements;
	public AirCraftInfoSheet[] AirCraftInfos;
	public WingmanInfoSheet[] WingmanInfos;

	public EnemyUpgradeSheet[] EnemyUpgrades;

	public DailyQuestSheet[] DailyQuests;
	public EventModeConfigSheet[] EventModeConfigs;
	public EventRewardItemConfigSheet[] EventRewardItemConfigs;
	public LuckyBoxSheet[] LuckyBoxs;
	public RewardWhenCompleteMissionSheet[] RewardWhenCompleteMissions;

	/// <summary>
	/// Each sheet class's Get reads its own static dictionary, not these arrays.
	/// </summary>
	public ShopGoldSheet[] ShopGolds;
	public ShopGemSheet[] ShopGems;
	public ShopPackSheet[] ShopPacks;
	public ShopModuleSheet[] ShopModules;

	public SocialInteractionSheet[] SocialInteractions;

	public SpinSheet[] Spins;

	public StarChestRewardSheet[] StarChestRewards;

	public UpgradeBulletDamageSheet[] UpgradeBulletDamages;
	public UpgradeFuelSheet[] UpgradeFuels;
	public UpgradeWingManSheet[] UpgradeWingMans;
	public UpgradeItemSheet[] UpgradeItems;
	public FreeGiftSheet[] FreeGifts;
	public SupplyFreeGiftChestSheet[] SupplyFreeGiftChests;

	public FocusWeaponSheet[] FocusWeapons;
	public SpreadWeaponSheet[] SpreadWeapons;
	public FlameWeaponSheet[] FlameWeapons;
	public RocketWeaponSheet[] RocketWeapons;

	public AssaultDifficultySheet[] AssaultDifficultys;
	public AssaultRewardSheet[] AssaultRewards;
	public InterceptDifficultySheet[] InterceptDifficultys;
	public InterceptRewardSheet[] InterceptRewards;

	public EndlessMissionInfoSheet[] EndlessMissionInfos;
}
