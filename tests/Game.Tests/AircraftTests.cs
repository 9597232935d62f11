/*
 * Exercises the aircraft handler's choosing, unlocking, craft spending and wingman bookkeeping,
 * plus the per-aircraft upgrade and advanced-weapon level reads, against a fresh game state per
 * test. Persistence is checked by writing through the handler, calling Restart and reading the
 * same values back through Handler, which looks up AirCraftHandler.Instance again on every access.
 * Event raises are captured with Listen and counted after the calls that should or should not fire
 * them.
 */
using System;
using Elite.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AircraftTests : GameTest
    {
        static AirCraftHandler Handler => AirCraftHandler.Instance;

        [Fact]
        public void ChoosingAnAircraftIsKeptAcrossARestart()
        {
            // Choosing the kind already chosen must not raise the change event again, so two
            // identical calls leave exactly one recorded raise.
            var changed = Listen(typeof(AirCraftHandler), nameof(AirCraftHandler.OnCurrentAircraftChange));

            Handler.ChooseAirCraft(AirCraftKind.F100);
            Handler.ChooseAirCraft(AirCraftKind.F100);

            Assert.Single(changed);
            // Restart must bring the choice back from saved data, as seen through the instance
            // getter, the static gameplay getter and the current aircraft object's name.
            Restart();
            Assert.Equal(AirCraftKind.F100, Handler.GetChoosingAirCraft());
            Assert.Equal(AirCraftKind.F100, AirCraftHandler.GetChoosingAirCraftOnGamePlay());
            Assert.Equal("F100", Handler.GetCurrentAircraft().name);
        }

        [Fact]
        public void UnlockingAndCraftAreSaved()
        {
            var unlocked = Listen(typeof(AirCraftHandler), nameof(AirCraftHandler.UnlockAirCraftSuccess));
            // On a fresh save, asking among six kinds gives 1 without the flag and 5 with it.
            Assert.Equal(1, Handler.GetLargestAircraftLocked(6, false));
            Assert.Equal(5, Handler.GetLargestAircraftLocked(6, true));

            Handler.UnlockAirCraft(AirCraftKind.Xp55);
            // Spending 10 from 9 craft must not call back; spending 10 from 10 calls back once and
            // leaves 0, which the read after Restart shows was saved.
            Handler.GetAirCraft(AirCraftKind.Osprey).currentCraft = 9;
            int done = 0;
            Handler.MinusPlaneCraft(AirCraftKind.Osprey, 10, () => done++);
            Handler.GetAirCraft(AirCraftKind.Osprey).currentCraft = 10;
            Handler.MinusPlaneCraft(AirCraftKind.Osprey, 10, () => done++);

            // Each recorded raise carries its arguments, and the first is the kind that was
            // unlocked.
            Assert.Equal(AirCraftKind.Xp55, Assert.Single(unlocked)[0]);
            Assert.Equal(1, done);
            Restart();
            Assert.True(Handler.GetAirCraft(AirCraftKind.Xp55).isUnlocked);
            Assert.Equal(0, Handler.GetCurrentPlaneCraft(AirCraftKind.Osprey));
            // One unlock beyond the fresh state is not enough for the all-owned check.
            Assert.False(Handler.IsUnlockAllAircaft());
        }

        [Fact]
        public void OwningTheFirstSixIsOwningAll()
        {
            // Only kinds 1 through 5 are unlocked here; the all-owned check and the -1 from the
            // largest-locked query both have to follow from that.
            for (int kind = 1; kind < 6; kind++)
                Handler.UnlockAirCraft((AirCraftKind)kind);

            Assert.True(Handler.IsUnlockAllAircaft());
            Assert.Equal(-1, Handler.GetLargestAircraftLocked(6, false));
        }

        [Fact]
        public void WingmenUnlockAndSpendCraft()
        {
            Handler.ChooseAirCraft(AirCraftKind.F38Lighting);
            Assert.False(Handler.IsCurrentWingmanUnlocked());

            // Unlocks by the number 0 and then by kind F100; afterwards the chosen F38Lighting's
            // wingman counts as unlocked.
            Handler.UnlockWingmanKind(0);
            Handler.UnlockWingmanKind(AirCraftKind.F100);

            Assert.True(Handler.IsCurrentWingmanUnlocked());
            Assert.True(Handler.GetWingmanInfo(AirCraftKind.F100).isUnlock);
            string result = "";
            Handler.GetWingmanInfo(AirCraftKind.F100).currentWingmanCraft = 12;
            // 12 craft pays for the first spend of 10 and leaves 2, so the second spend of 10
            // takes the failure callback and the count stays at 2.
            Handler.MinusWingmanCraft(AirCraftKind.F100, 10, () => result += "done ", () => result += "fail ");
            Handler.MinusWingmanCraft(AirCraftKind.F100, 10, () => result += "done ", () => result += "fail ");
            Assert.Equal("done fail ", result);
            Assert.Equal(2, Handler.GetCurrentWingmanCraft(AirCraftKind.F100));
        }

        [Fact]
        public void WhatIsSavedWithNoHandlerUpIsReadByTheNextOne()
        {
            // Craft count 7 is set on a freestanding info object and saved, together with an
            // unlocked wingman holding 3 craft, under the number 4; the later reads under Xp55 tie
            // that number to Xp55.
            var air = new AirCraftInfo("XP-55", 5, "", true, 0, 1200, 120) { currentCraft = 7 };

            AirCraftHandler.SaveAircraftAndWingman(4, air, true, 3);

            Assert.True(Handler.GetAirCraft(AirCraftKind.Xp55).isUnlocked);
            Assert.Equal(7, Handler.GetCurrentPlaneCraft(AirCraftKind.Xp55));
            Assert.True(Handler.GetWingmanInfo(AirCraftKind.Xp55).isUnlock);
            Assert.Equal(3, Handler.GetCurrentWingmanCraft(AirCraftKind.Xp55));
        }

        [Fact]
        public void UpgradeLevelsAreKeptPerAircraft()
        {
            // Fuel level 7 is saved under aircraft number 3 and must read back both as the chosen
            // F100's level and through the per-aircraft getter.
            UpgradePlayer.SaveUpgrade(3, UpgradeKind.Fuel, 7);
            Handler.ChooseAirCraft(AirCraftKind.F100);

            Assert.Equal(7, UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.Fuel));
            Assert.Equal(7, UpgradePlayer.GetLevelUpgradeKindWithAircraft(AirCraftKind.F100, UpgradeKind.Fuel));
            // An upgrade kind that was never saved reads as 0.
            Assert.Equal(0, UpgradePlayer.GetLevelOfUpgrade(UpgradeKind.BulletDamage));
            // Fuel level 7 on this aircraft maps to sheet row 115, and both the fuel and the
            // wingman values are read from that row.
            Assert.Equal(115, UpgradePlayer.GetIndexLevelOfUpgrade(UpgradeKind.Fuel));
            Assert.Equal(UpgradeFuelSheet.Get(115).Hp, UpgradePlayer.GetValueUpgrade(UpgradeKind.Fuel, 115));
            Assert.Equal(UpgradeWingManSheet.Get(115).dps, UpgradePlayer.GetValueUpgrade(UpgradeKind.Wingman, 115));
            Assert.Equal(36, new UpgradePlayer(UpgradeKind.Fuel).MaxUpgrade);
        }

        [Fact]
        public void AdvancedWeaponLevelsReadTheirSheetRows()
        {
            // Reading a level that was never saved returns 0 and also writes the key, as the
            // Exists check after it shows.
            Assert.Equal(0, DataUpgradeAdvanced.GetLevelDataUpgrade(AdvancedKind.Focus));
            Assert.True(BayatGames.SaveGamePro.SaveGame.Exists("LevelFocus"));

            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Focus, 14);

            // Saved level 14 splits into rank 2 and sub-rank 2, and the prices and multiplier come
            // from row 14 of the focus sheet.
            Assert.Equal((2, 2), (DataUpgradeAdvanced.GetCurrentRank(AdvancedKind.Focus), DataUpgradeAdvanced.GetCurrentSubRank(AdvancedKind.Focus)));
            Assert.Equal(FocusWeaponSheet.Get(14).module, DataUpgradeAdvanced.GetModulePriceFromCurrentLevel(AdvancedKind.Focus));
            Assert.Equal(FocusWeaponSheet.Get(14).Gem, DataUpgradeAdvanced.GetGemPriceFromCurrentLevel(AdvancedKind.Focus));
            Assert.Equal(FocusWeaponSheet.Get(14).multiplier, DataUpgradeAdvanced.GetMultiplierFromCurrentLevel(AdvancedKind.Focus));
            // Rocket has 30 levels; Basic has none and costs no gems.
            Assert.Equal(30, DataUpgradeAdvanced.GetLevelCountUpgrade(AdvancedKind.Rocket));
            Assert.Equal(0, DataUpgradeAdvanced.GetLevelCountUpgrade(AdvancedKind.Basic));
            Assert.Equal(0, DataUpgradeAdvanced.GetGemPriceFromCurrentLevel(AdvancedKind.Basic));
        }
    }
}
