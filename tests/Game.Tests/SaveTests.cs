/*
 * Tests that saved values move from PlayerPrefs into SaveGame storage and come back intact. Legacy
 * keys are deleted from PlayerPrefs on their first read, and Restart() confirms that the values
 * were persisted. Values written through AntiCheat are checked against a hand-edited file in
 * DataDir. Engine types are round-tripped through SaveGame, and the TestSaveGame component is run
 * to save, reload and delete its key.
 */
using System.IO;
using BayatGames.SaveGamePro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Uses GameTest's Restart() to reload state and DataDir to read the files SaveGame writes.
    /// </summary>
    public class SaveTests : GameTest
    {
        [Fact]
        public void LegacyPrefsMoveToSaveGameOnFirstRead()
        {
            // Seeds the values only in PlayerPrefs, so the first read through ClientDataCache is
            // the one that has to migrate them.
            PlayerPrefs.SetInt("KeySavePlane", 3);
            PlayerPrefs.SetString("QuestLastTime", "2026/12/01 10:00:00");

            Assert.Equal(3, ClientDataCache.KeySavePlane);
            Assert.Equal("2026/12/01 10:00:00", ClientDataCache.QuestLastTime);

            // Reading moved the keys, so the legacy copies are gone from PlayerPrefs.
            Assert.False(PlayerPrefs.HasKey("KeySavePlane"));
            Assert.False(PlayerPrefs.HasKey("QuestLastTime"));
            // After Restart() the values are still there, so they were written to the new store
            // and not only held in memory: KeySavePlane under AntiCheat, and QuestLastTime as a
            // plain SaveGame string.
            Restart();
            Assert.Equal(3, AntiCheat.GetInt("KeySavePlane"));
            Assert.Equal("2026/12/01 10:00:00", SaveGame.Load<string>("QuestLastTime"));
        }

        [Fact]
        public void TheNewStoreWinsOverALeftoverLegacyValue()
        {
            ClientDataCache.OpenLevelHard = 9;
            PlayerPrefs.SetInt("OpenLevelHard", 4);

            // The new store holds 9 before the legacy 4 appears. The converter still reports the
            // PlayerPrefs value, but the cached property keeps 9, so the value written through
            // ClientDataCache wins.
            Assert.Equal(4, ConvertPlayerPrefToSaveGame.GetInt("OpenLevelHard"));
            Assert.Equal(9, ClientDataCache.OpenLevelHard);
        }

        [Fact]
        public void OnlineCacheMigratesThenServesItsCachedValue()
        {
            // Resets the private static cache to -1 through reflection, so the next read has to go
            // to storage and cannot reuse a value left by an earlier test.
            typeof(OnlineCache).GetField("_scoreLocal", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, -1);
            PlayerPrefs.SetInt(OnlineCache.ONLINE_SCORELOCAL, 4200);

            Assert.Equal(4200, OnlineCache.ScoreLocal);
            Assert.False(PlayerPrefs.HasKey(OnlineCache.ONLINE_SCORELOCAL));
            // Deleting the saved copy does not change the result, which shows the second read
            // comes from the static cache.
            SaveGame.Delete(OnlineCache.ONLINE_SCORELOCAL);
            Assert.Equal(4200, OnlineCache.ScoreLocal);
        }

        [Fact]
        public void AnEditedAntiCheatValueReadsAsTheDefault()
        {
            AntiCheat.SetInt("Gem", 50);
            // Rewrites the stored 50 as 99999 directly in Gem.json and leaves the rest of the file
            // as it was.
            File.WriteAllText(Path.Combine(DataDir, "Gem.json"), File.ReadAllText(Path.Combine(DataDir, "Gem.json")).Replace("50:", "99999:"));

            // The edited number no longer matches what AntiCheat wrote, so GetInt returns 0
            // instead of 99999.
            Assert.Equal(0, AntiCheat.GetInt("Gem"));
        }

        [Fact]
        public void EngineTypesComeBackThroughTheirSaveGameTypes()
        {
            var shader = Shader.Find("Sprites/Default");
            shader.maximumLOD = 200;
            var controller = new RuntimeAnimatorController { name = "PlaneController", hideFlags = HideFlags.DontSave };
            var limit = new SoftJointLimit { limit = 1.5f, bounciness = 0.25f, contactDistance = 0.1f };
            var spring = new SoftJointLimitSpring { spring = 3f, damper = 0.5f };
            var module = new ParticleSystem.InheritVelocityModule { enabled = true, mode = ParticleSystemInheritVelocityMode.Current, curve = new ParticleSystem.MinMaxCurve(2f), curveMultiplier = 0.5f };

            SaveGame.Save("shader", shader);
            SaveGame.Save("controller", controller);
            SaveGame.Save("limit", limit);
            SaveGame.Save("spring", spring);
            SaveGame.Save("module", module);

            // Load hands back the same Shader instance, so the LOD of 200 is read from that shared
            // object.
            Assert.Same(shader, SaveGame.Load<Shader>("shader"));
            Assert.Equal(200, SaveGame.Load<Shader>("shader").maximumLOD);
            var loadedController = SaveGame.Load<RuntimeAnimatorController>("controller");
            Assert.Equal(("PlaneController", HideFlags.DontSave), (loadedController.name, loadedController.hideFlags));
            Assert.Equal(limit, SaveGame.Load<SoftJointLimit>("limit"));
            Assert.Equal(spring, SaveGame.Load<SoftJointLimitSpring>("spring"));
            Assert.Equal(module, SaveGame.Load<ParticleSystem.InheritVelocityModule>("module"));
            // The module's JSON names curveMultiplier, which shows the field is written to the
            // file and not only restored.
            Assert.Contains("\"curveMultiplier\"", File.ReadAllText(Path.Combine(DataDir, "module.json")));
        }

        [Fact]
        public void TestSaveGameSavesLoadsAndDeletesItsKey()
        {
            var tool = new GameObject("Tool").AddComponent<TestSaveGame>();

            // Test runs twice, first with no KeyTest and then with the key present, before
            // DelKeyTest removes it.
            tool.Test();
            Assert.True(SaveGame.Exists("KeyTest"));
            tool.Test();
            tool.DelKeyTest();

            Assert.False(SaveGame.Exists("KeyTest"));
        }
    }
}
