/*
 * Checks that the Player, PlayerProfile and PlayerLevelProgress snapshots read the game's current
 * values, and that Recovery writes an edited snapshot back. Each test sets state through the
 * singletons or cache properties, takes a snapshot and checks it. It then edits some fields, calls
 * Recovery and reads the results back through the same singletons.
 */
using Elite.Data;
using Squadron1943.Network;
using Xunit;

namespace Game.Tests
{
    public class SnapshotTests : GameTest
    {
        [Fact]
        public void ThePlayerSnapshotRoundTripsThroughTheLiveWallet()
        {
            GameUnit.Instance.AddGem(40);
            GameUnit.Instance.SetMedalAfter(500);
            DogTagHandler.Instance.SetDogTag(120);
            ClientDataCache.First_Time_Free_Gems = 1;
            OnlineCache.EndlessScore = 300;

            Player player = Player.GetCurPlayer();
            // Gold is never set here, so 1000 is the balance the test starts with.
            // SetMedalAfter(500) is expected to show as 450 total medals, and recievedFreeModule
            // stays false because its flag was never set.
            Assert.Equal((1000, 40, 450, 120, true, false, 300), (player.gold, player.gem, player.totalMedal, player.dogtag, player.recievedFreeGem, player.recievedFreeModule, player.endlessScore));

            player.gold = 2500;
            player.dogtag = 130;
            player.isRemovedAds = true;
            player.interceptScore = 77;
            // Recovery has to push the edited gold and dogtag into the live objects. Setting
            // isRemovedAds is expected to set both remove-ads flags to 1.
            Player.Recovery(player);
            Assert.Equal(2500, GameUnit.Instance.StarNumber);
            Assert.Equal(130, DogTagHandler.Instance.NumberOfDogTag);
            Assert.Equal((1, 1, 1), (ClientDataCache.Menu_AdvancedUpgrade_First_Time, ClientDataCache.CheckRemoveAds, ClientDataCache.CheckRemoveIronAds));
            Assert.Equal(77, OnlineCache.InterceptScore);
        }

        [Fact]
        public void ThePlayerSnapshotUsesTheStoredKeysWithNoWalletUp()
        {
            // With both singletons marked uninitialised, Recovery has no live wallet to update.
            // The values therefore have to reach the stored keys that GetCurPlayer and the later
            // GameUnit.Instance read.
            PersistentSingleton<GameUnit>.Initialized = false;
            PersistentSingleton<DogTagHandler>.Initialized = false;

            Player.Recovery(new Player { gold = 4242, gem = 9, numberEpicBox = 2, dogtag = 33 });

            Player player = Player.GetCurPlayer();
            Assert.Equal((4242, 9, 2, 33), (player.gold, player.gem, player.numberEpicBox, player.dogtag));
            Assert.Equal(4242, GameUnit.Instance.StarNumber);
        }

        [Fact]
        public void TheProfileSnapshotRoundTripsWithAndWithoutTheHandler()
        {
            var handler = AirCraftHandler.Instance;
            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Rocket, 7);
            handler.UnlockAirCraft(AirCraftKind.Xp55);
            handler.UnlockWingmanKind(AirCraftKind.Xp55);
            handler.UnlockWingmanKind(AirCraftKind.Osprey);
            UpgradePlayer.SaveUpgrade(4, UpgradeKind.BulletDamage, 5);

            PlayerProfile profile = PlayerProfile.GetCurProfile();
            Assert.Equal(7, profile.lvRocketWeapon);
            // The profile holds one entry per aircraft, indexed by the kind's number. Index 4 is
            // Xp55, which was given both unlocks and damage level 5, while index 5 got no wingman
            // unlock.
            Assert.Equal(10, profile.playerAircafts.Count);
            PlayerAircraft xp55 = profile.playerAircafts[4];
            Assert.True(xp55.isUnlockAircraft && xp55.isUnlockWingman);
            Assert.Equal(5, xp55.damageLv);
            Assert.False(profile.playerAircafts[5].isUnlockWingman);

            profile.lvSpreadWeapon = 9;
            // Index 2 is the Hellcat. Its second value is expected back as the current craft count
            // (11) and its sixth as the fuel level (6).
            profile.playerAircafts[2] = new PlayerAircraft(true, 11, true, 4, 0, 6, 0);
            PlayerProfile.Recovery(profile);
            Assert.True(handler.GetAirCraft(AirCraftKind.GrummanF6FHellcat).isUnlocked);
            Assert.True(handler.GetWingmanInfo(AirCraftKind.GrummanF6FHellcat).isUnlock);
            Assert.Equal(6, UpgradePlayer.GetLevelUpgradeKindWithAircraft(AirCraftKind.GrummanF6FHellcat, UpgradeKind.Fuel));

            // After Restart, with the handler uninitialised, this Recovery takes the stored-key
            // path. The Hellcat still reads 11 because the profile still carries the index 2
            // entry.
            Restart();
            PersistentSingleton<AirCraftHandler>.Initialized = false;
            profile.playerAircafts[3] = new PlayerAircraft(true, 8, false, 2);
            PlayerProfile.Recovery(profile);
            Assert.Equal(9, DataUpgradeAdvanced.GetLevelDataUpgrade(AdvancedKind.Spread));
            Assert.True(AirCraftHandler.Instance.GetAirCraft(AirCraftKind.F100).isUnlocked);
            Assert.Equal(8, AirCraftHandler.Instance.GetCurrentPlaneCraft(AirCraftKind.F100));
            Assert.Equal(11, AirCraftHandler.Instance.GetCurrentPlaneCraft(AirCraftKind.GrummanF6FHellcat));
        }

        [Fact]
        public void TheLevelProgressSnapshotRoundTrips()
        {
            ClientDataCache.LevelHighestNormalMode = 12;
            ClientDataCache.SetLevelStarCountXY(3, 0, 111);
            ClientDataCache.SetLevelStarCountXY(3, 1, 110);

            PlayerLevelProgress progress = PlayerLevelProgress.GetLevelProgress();
            Assert.Equal(12, progress.highestNormal);
            Assert.Equal(50, progress.levelProgress.Count);
            // Each entry joins the level number and its three star counts with underscores. Level
            // 3 sits at index 2, and its unset third count shows as 0.
            Assert.Equal("3_111_110_0", progress.levelProgress[2]);

            progress.highestHard = 4;
            progress.levelProgress[4] = "5_1_10_100";
            PlayerLevelProgress.Recovery(progress);
            Assert.Equal(4, ClientDataCache.LevelHighestHardMode);
            Assert.Equal((1, 10, 100), (ClientDataCache.GetLevelStarCountXY(5, 0), ClientDataCache.GetLevelStarCountXY(5, 1), ClientDataCache.GetLevelStarCountXY(5, 2)));
            // Only index 4 (level 5) was edited, so level 3's first count keeps 111.
            Assert.Equal(111, ClientDataCache.GetLevelStarCountXY(3, 0));
        }
    }
}
