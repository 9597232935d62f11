/*
 * Builds JSON-ready snapshots of the player's upgrade state. PlayerProfileInfo gathers global
 * upgrade levels and the chosen plane from UpgradePlayer and ShowPopUpChoose, and converts to and
 * from JSON with JsonFx. PlayerUpgradeInfo lists damage, fuel and wingman levels for aircraft
 * indexes 0 through 9 as UpgradeDetail entries.
 */
using Elite.Data;
using JsonFx.Json;
using ZenveZa;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Squadron1943.Network
{
    [System.Serializable]
    public class PlayerProfileInfo
    {
        public Int32 upgradeDam;
        public Int32 upgradeDrone;
        public Int32 upgradeItem;
        public Int32 upgradeSkill;
        public Int32 upgradeFuel;
        public Int32 playerCurChoosse;
        public String listPlane;

        public static PlayerProfileInfo GetCurProfile()
        {
            PlayerProfileInfo data = new PlayerProfileInfo();

            data.upgradeDam = UpgradePlayer.GetLevelOfUpgrade(Elite.Data.UpgradeKind.BulletDamage);
            data.upgradeDrone = UpgradePlayer.GetLevelOfUpgrade(Elite.Data.UpgradeKind.Wingman);
            // Item and skill levels are always sent as 0 and are not read from upgrade data.
            data.upgradeItem = 0;
            data.upgradeSkill = 0;
            data.upgradeFuel = UpgradePlayer.GetLevelOfUpgrade(Elite.Data.UpgradeKind.Fuel);
            data.playerCurChoosse = ShowPopUpChoose.curPlayer;
            // Stored as whatever listPlane's ToString produces, so the JSON holds a plain string
            // here.
            data.listPlane = ShowPopUpChoose.listPlane.ToString();
     
            return data;
        }

        public override string ToString()
        {
            return JsonWriter.Serialize(this);
        }

        public static PlayerProfileInfo StringToObject(string data)
        {
            // Reverses ToString, parsing JSON in the same shape back into a new profile.
            return JsonReader.Deserialize<PlayerProfileInfo>(data);
        }
    }

    [System.Serializable]
    public class PlayerUpgradeInfo
    {
        //lv dam,drone,fuel
        public List<UpgradeDetail> aircraftUpgradeDetails;

        

        public static PlayerUpgradeInfo GetCurProfileDetails()
        {
            PlayerUpgradeInfo data = new PlayerUpgradeInfo();
            data.aircraftUpgradeDetails = new List<UpgradeDetail>();
            // Each index from 0 to 9 is cast to AirCraftKind, so list position i holds the levels
            // for aircraft kind i.
            for(int i = 0; i < 10;++i)
            {
                var newUpgrade = new UpgradeDetail();
                var curPlane = (AirCraftKind)i;
                newUpgrade.damageLv = UpgradePlayer.GetLevelUpgradeKindWithAircraft(curPlane, UpgradeKind.BulletDamage);
                newUpgrade.fuelLv = UpgradePlayer.GetLevelUpgradeKindWithAircraft(curPlane, UpgradeKind.Fuel);
                newUpgrade.wingmanLv = UpgradePlayer.GetLevelUpgradeKindWithAircraft(curPlane, UpgradeKind.Wingman);

                data.aircraftUpgradeDetails.Add(newUpgrade);
            }
            return data;
        }

        public override string ToString()
        {
            return JsonWriter.Serialize(this);
        }
    }

    [System.Serializable]
    public class UpgradeDetail
    {
        public Int32 damageLv;
        public Int32 fuelLv;
        public Int32 wingmanLv;
    }
}
