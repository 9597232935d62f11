/*
 * Starts the game three ways and checks what each leaves behind: the command-line host loading
 * sheets from DataDir and running for half a second, an InitData component waking on a scene
 * object, and GameStatistic taking remote values on its first frame.
 */
using Elite.Data;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BootTests : GameTest
    {
        [Fact]
        public void HostLoadsTheSheetsAndRuns()
        {
            // Emptying the aircraft sheet first means the later reads can only pass if the run
            // loaded it again.
            AirCraftInfoSheet.GetDictionary().Clear();

            // Exit code 0 is expected; the checks after it cover fresh-save defaults such as 250
            // dog tags, F38Lighting unlocked and chosen, music and sound on and relative control.
            Assert.Equal(0, Program.Main(new[] { "--data", DataDir, "--seconds", "0.5" }));

            Assert.Equal("Grumman F6F Hellcat", AirCraftInfoSheet.Get(2).nameToDisplay);
            Assert.Equal("Coming Soon", WingmanInfoSheet.Get(9).nameToDisplay);
            Assert.True(EnemyUpgradeSheet.Get(1).hardhpPower > EnemyUpgradeSheet.Get(1).normalhpPower);
            Assert.Equal(250, DogTagHandler.Instance.NumberOfDogTag);
            Assert.True(AirCraftHandler.Instance.GetAirCraft(AirCraftKind.F38Lighting).isUnlocked);
            Assert.False(AirCraftHandler.Instance.GetAirCraft(AirCraftKind.GrummanF4FWildcat).isUnlocked);
            Assert.Equal(AirCraftKind.F38Lighting, AirCraftHandler.Instance.GetChoosingAirCraft());
            Assert.True(SettingHandler.Instance.GetMusicState() && SettingHandler.Instance.GetSoundState());
            Assert.Equal(ControlType.Relative, SettingHandler.Instance.GetControlType());
        }

        [Fact]
        public void InitDataLoadsTheSheetsAsTheSceneWakes()
        {
            AirCraftInfoSheet.GetDictionary().Clear();
            var scene = new GameObject("Scene");
            // Awake runs when the object becomes active, so keeping it inactive lets data be
            // assigned before InitData wakes.
            scene.SetActive(false);
            scene.AddComponent<NewUI.InitData>().data = Resources.Load<SerializableSet>("SerializableSet");
            scene.SetActive(true);

            Assert.Equal(10, AirCraftInfoSheet.GetDictionary().Count);
        }

        [Fact]
        public void GameStatisticTakesRemoteValuesAtStart()
        {
            var statistic = new GameObject("Statistic").AddComponent<GameStatistic>();
            statistic.GemThemMang = 5;

            // One frame is enough for the starting value 5 to be replaced by 20.
            Engine.Step();

            Assert.Equal(20, statistic.GemThemMang);
            Assert.True(statistic.isRemoteBuyPlaneTry);
        }
    }
}
