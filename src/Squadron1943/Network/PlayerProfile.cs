/*
 * Captures and restores weapon upgrade levels and per-aircraft state. GetCurProfile reads the four
 * advanced weapon levels and, when AirCraftHandler is initialized, one PlayerAircraft per aircraft
 * kind 0 to 9, in kind order. Recovery writes these back by list position, so position i must
 * stand for aircraft kind i. It picks a save path by whether AirCraftHandler exists, then saves
 * the per-aircraft upgrade levels.
 */
using System;
using System.Collections.Generic;
using Elite.Data;
using UnityEngine;
namespace Squadron1943.Network
{
    [Serializable]
    public class PlayerProfile
    {
        public int lvFocusWeapon;
        public int lvSpreadWeapon;
        public int lvFlameWeapon;
        public int lvRocketWeapon;
        public List<PlayerAircraft> playerAircafts;

        public PlayerProfile()
        {
        }
        public static PlayerProfile GetCurProfile()
        {

            PlayerProfile profile = new PlayerProfile();
            
            profile.lvFocusWeapon = DataUpgradeAdvanced.GetLevelDataUpgrade(AdvancedKind.Focus);
            profile.lvSpreadWeapon = DataUpgradeAdvanced.GetLevelDataUpgrade(AdvancedKind.Spread);
            profile.lvFlameWeapon = DataUpgradeAdvanced.GetLevelDataUpgrade(AdvancedKind.Flame);
            profile.lvRocketWeapon = DataUpgradeAdvanced.GetLevelDataUpgrade(AdvancedKind.Rocket);
           
            profile.playerAircafts = new List<PlayerAircraft>();
            int numberAircraft = 10;
            for(int i = 0; i < numberAircraft;i++)
            {
                AirCraftKind kind = (AirCraftKind)i;
                // Nothing in the loop changes this check, so without the handler the loop breaks
                // at kind 0 and the list stays empty.
                if(PersistentSingleton<AirCraftHandler>.Initialized)
                {
                    AirCraftInfo air = PersistentSingleton<AirCraftHandler>.Instance.GetAirCraft(kind);
                    WingmanInfo wman = PersistentSingleton<AirCraftHandler>.Instance.GetWingmanInfo(kind);

                    PlayerAircraft pair = new PlayerAircraft();
                    pair.isUnlockAircraft = air.isUnlocked;
                    pair.currentACCraft = air.currentCraft;
                    // Same rule as the PlayerAircraft constructor: a locked aircraft always
                    // reports a locked wingman.
                    if (!pair.isUnlockAircraft)
                    {
                        pair.isUnlockWingman = false;
                    }
                    else
                    {
                        pair.isUnlockWingman = wman.isUnlock;
                    }
                    pair.currentWMCraft = wman.currentWingmanCraft;

                    pair.damageLv = UpgradePlayer.GetLevelUpgradeKindWithAircraft(kind, UpgradeKind.BulletDamage);
                    pair.fuelLv = UpgradePlayer.GetLevelUpgradeKindWithAircraft(kind, UpgradeKind.Fuel);
                    pair.wingmanLv = UpgradePlayer.GetLevelUpgradeKindWithAircraft(kind, UpgradeKind.Wingman);

                    profile.playerAircafts.Add(pair);
                }else
                {
                    break;
                }
            }

            return profile;
        }

        public static void Recovery(PlayerProfile pp)
        {
            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Focus, pp.lvFocusWeapon);
            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Spread, pp.lvSpreadWeapon);
            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Flame, pp.lvFlameWeapon);
            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Rocket, pp.lvRocketWeapon);

            // At most 10 entries are used. A list of 12 restores 10, and a list of 3 restores
            // kinds 0 to 2 and leaves the rest as they were.
            int numberAircraft = Mathf.Min(pp.playerAircafts.Count, 10);
            if(!PersistentSingleton<AirCraftHandler>.Initialized)
            {
                // Without a handler, each AirCraftInfo is rebuilt from the AirCraftInfoSheet row
                // for index i. Display data and prices come from the sheet; only the unlock flag
                // and current craft come from the snapshot.
                for (int i = 0; i < numberAircraft; i++)
                {
                    PlayerAircraft pair = pp.playerAircafts[i];
                    AirCraftInfoSheet airSheet = AirCraftInfoSheet.Get(i);
                    AirCraftInfo air = new AirCraftInfo(airSheet.nameToDisplay, airSheet.starRank, airSheet.description, pair.isUnlockAircraft, airSheet.goldToBuy, airSheet.gemToBuy, airSheet.craftToBuy);
                    air.currentCraft = pair.currentACCraft;
                    AirCraftHandler.SaveAircraftAndWingman(i, air, pair.isUnlockWingman, pair.currentWMCraft);
                }
            }
            else
            {
                // With a handler, the AirCraftInfo it returns for each kind gets the snapshot's
                // unlock flag and current craft, and is then saved.
                for (int i = 0; i < numberAircraft; i++)
                {
                    AirCraftKind kind = (AirCraftKind)i;
                    PlayerAircraft pair = pp.playerAircafts[i];
                    AirCraftInfo air = PersistentSingleton<AirCraftHandler>.Instance.GetAirCraft(kind);
                    air.isUnlocked = pair.isUnlockAircraft;
                    air.currentCraft = pair.currentACCraft;
                    AirCraftHandler.SaveAircraftAndWingman(i, air, pair.isUnlockWingman, pair.currentWMCraft);
                }
            }

            // Upgrade levels are saved by index on both paths.
            for (int i = 0; i < numberAircraft; i++)
            {
                PlayerAircraft pair = pp.playerAircafts[i];
                UpgradePlayer.SaveUpgrade(i, UpgradeKind.BulletDamage, pair.damageLv);
                UpgradePlayer.SaveUpgrade(i, UpgradeKind.Fuel, pair.fuelLv);
                UpgradePlayer.SaveUpgrade(i, UpgradeKind.Wingman, pair.wingmanLv);
            }
            // Runs after every save, so the reload works on the restored data.
            if (PersistentSingleton<AirCraftHandler>.Initialized)
            {
                PersistentSingleton<AirCraftHandler>.Instance.ReloadListWingman();
            }
        }
    }
}
