/*
 * Drives the saved-progress handlers through their singletons: power-ups, dog tags, settings,
 * social rewards, endless and daily quests, and achievements. Each test calls handler methods,
 * steps the engine, then checks three things: the raises recorded by Listen, the handler's fields,
 * and the values stored under SaveGame and AntiCheat keys. Several tests call Restart partway
 * through and then read the singletons again. The assertions after that point check what a handler
 * reloads from storage, not what it held in memory.
 */
using System;
using BayatGames.SaveGamePro;
using Elite.Constant;
using Elite.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class ProgressTests : GameTest
    {
        [Fact]
        public void PowerUpsAreSpentWhenALevelLoads()
        {
            // Each recorded raise is indexed below as an array of the event's arguments: the
            // power-up kind first, then the change in count.
            var changes = Listen(typeof(PowerUpHandler), nameof(PowerUpHandler.PowerUpNumberChanged));
            var handler = PowerUpHandler.Instance;

            // Two HP power-ups are added and HP is chosen before Level1 loads. The single engine
            // step lets the load take effect, and that is when the chosen power-up is expected to
            // be spent.
            handler.AddPowerUpNumber(PowerUpKind.HP, 2);
            handler.ChoosePowerUp(PowerUpKind.HP);
            SceneManager.LoadScene("Level1");
            Engine.Step();

            // The second raise carries -1. Loading the level spends one of the two, so the
            // "PowerUpHP" save entry holds 1.
            Assert.Equal(new object[] { PowerUpKind.HP, 2 }, changes[0]);
            Assert.Equal(new object[] { PowerUpKind.HP, -1 }, changes[1]);
            Assert.Equal(1, SaveGame.Load<PowerUpInfo>("PowerUpHP").remainNumber);
            // Resetting the choosing state is expected to give the spent power-up back, so the
            // in-memory count is 2 again.
            handler.ResetStateToNotChoosing();
            Assert.Equal(2, handler.GetPowerUp(PowerUpKind.HP).remainNumber);
            // Magnetic is chosen while none are owned. Loading Menu is expected to clear the
            // choice and leave its count at 0 rather than -1.
            handler.ChoosePowerUp(PowerUpKind.Magnetic);
            SceneManager.LoadScene("Menu");
            Engine.Step();
            Assert.False(handler.GetPowerUp(PowerUpKind.Magnetic).isChoosing);
            Assert.Equal(0, handler.GetPowerUp(PowerUpKind.Magnetic).remainNumber);
        }

        [Fact]
        public void DogTagsAreSpentOnlyWhenThereAreEnough()
        {
            var spent = Listen(typeof(DogTagHandler), nameof(DogTagHandler.OnDogTagChangedSuccess));
            var failed = Listen(typeof(DogTagHandler), nameof(DogTagHandler.OnDogTagChangedFailed));
            var handler = DogTagHandler.Instance;

            // Trace: 8 - 5 = 3 succeeds. The second 5 is more than 3, so it fails, raises the
            // failure event once and leaves 3. Adding 2 gives 5, in memory and under the AntiCheat
            // key. The first success raise carries the 5 spent.
            handler.SetDogTag(8);
            handler.MinusDogTag(5);
            handler.MinusDogTag(5);
            handler.AddDogTag(2);

            Assert.Equal(5, spent[0][0]);
            Assert.Single(failed);
            Assert.Equal(5, handler.NumberOfDogTag);
            Assert.Equal(5, AntiCheat.GetInt(DogTagHandler.KEY_LOAD_DOG_TAG));
        }

        [Fact]
        public void DogTagsRefillBelowTheCap()
        {
            // Seeds a stored count of 90, the recovery marker and a last-gain time 600 seconds
            // back. With the marker present, the below-cap count is not raised straight to the cap
            // as in the next test.
            AntiCheat.SetInt(DogTagHandler.KEY_LOAD_DOG_TAG, 90);
            SaveGame.Save<int>("RecoveryDogtagFixer", 1);
            SaveGame.Save<string>(DogTagHandler.KEY_GAIN_DOG_TAG, DateTime.Now.AddSeconds(-600).ToString("O"));
            var gained = Listen(typeof(DogTagHandler), nameof(DogTagHandler.OnDogTagChangedSuccess));

            var handler = DogTagHandler.Instance;
            // The first step loads the stored state and the resume message applies the time away:
            // 600 seconds are expected to be worth 3 tags, 90 becomes 93.
            Engine.Step();
            handler.SendMessage("OnApplicationPause", false);
            Assert.Equal(93, handler.NumberOfDogTag);
            // The next 180 seconds are expected to add one more tag. Only this timed gain raises
            // the success event, with 1. The 3-tag catch-up on resume raises nothing.
            Engine.Run(180f, 0.5f);

            Assert.Equal(94, handler.NumberOfDogTag);
            Assert.Equal(1, Assert.Single(gained)[0]);
            // At 100 no further tags accrue, even after 200 seconds.
            handler.SetDogTag(100);
            Engine.Run(200f, 0.5f);
            Assert.Equal(100, handler.NumberOfDogTag);
        }

        [Fact]
        public void ABelowCapCountWithoutTheMarkerIsRaisedToTheCapOnce()
        {
            // With no recovery marker saved, a stored 40 is lifted to 100 on the first step. The
            // marker is saved then, so the lift happens once.
            AntiCheat.SetInt(DogTagHandler.KEY_LOAD_DOG_TAG, 40);

            var handler = DogTagHandler.Instance;
            Engine.Step();

            Assert.Equal(100, handler.NumberOfDogTag);
            Assert.True(SaveGame.Exists("RecoveryDogtagFixer"));
        }

        [Fact]
        public void SettingsRaiseTheirEventsAndAreSavedOnPause()
        {
            var music = Listen(typeof(SettingHandler), nameof(SettingHandler.MusicChanged));
            var control = Listen(typeof(SettingHandler), nameof(SettingHandler.ControlTypeChanged));
            var side = Listen(typeof(SettingHandler), nameof(SettingHandler.SkillPositionChanged));
            var sensivity = Listen(typeof(SettingHandler), nameof(SettingHandler.SensivityChanged));
            var sound = Listen(typeof(SettingHandler), nameof(SettingHandler.SoundChanged));
            var handler = SettingHandler.Instance;

            // Music and sound are expected to start on, since each first toggle raises false. The
            // pause message with true is what writes "IsOnMusic" to storage.
            handler.ChangeMusicSetting();
            handler.ChangeSoundSetting();
            handler.ChangeControlType(ControlType.Direct);
            handler.ChangeSensivity(3);
            handler.ChangeSkillPosition(SkillPosition.Right);
            handler.SendMessage("OnApplicationPause", true);

            Assert.Equal(new object[] { false }, music[0]);
            Assert.Equal(new object[] { false }, sound[0]);
            Assert.Equal(new object[] { ControlType.Direct }, control[0]);
            Assert.Equal(new object[] { 3 }, sensivity[0]);
            Assert.Equal(new object[] { SkillPosition.Right }, side[0]);
            Assert.False(SaveGame.Load<bool>("IsOnMusic"));
            // After the restart, skill position and sensivity come back as set. The control type
            // reads Legacy, not the Direct chosen before.
            Restart();
            Assert.Equal(ControlType.Legacy, SettingHandler.Instance.GetControlType());
            Assert.Equal(SkillPosition.Right, SettingHandler.Instance.GetSkillPosition());
            Assert.Equal(3, SettingHandler.Instance.GetSensivity());
        }

        [Fact]
        public void ASocialRewardIsClaimedOnce()
        {
            var claimed = Listen(typeof(SocialInteractiveHandler), nameof(SocialInteractiveHandler.ClaimRewardSocial));
            var handler = SocialInteractiveHandler.Instance;
            Engine.Step();

            // CanClaimReward is what makes LikeFacebook claimable. The claim event carries the
            // reward number, which equals the price in sheet row 0.
            handler.CanClaimReward(SocialKind.LikeFacebook);
            Assert.True(handler.CheckCanClaimReward(SocialKind.LikeFacebook));
            handler.ClaimReward(SocialKind.LikeFacebook);

            Assert.Equal(handler.GetRewardNumber(SocialKind.LikeFacebook), Assert.Single(claimed)[0]);
            Assert.Equal(SocialInteractionSheet.Get(0).price, claimed[0][0]);
            // Across a restart the claim is still marked, so a second claim is refused.
            Restart();
            handler = SocialInteractiveHandler.Instance;
            Engine.Step();
            Assert.True(handler.social[(int)SocialKind.LikeFacebook].isClaimed);
            Assert.False(handler.CheckCanClaimReward(SocialKind.LikeFacebook));
        }

        [Fact]
        public void EndlessKillsAddUpAndPayTheMission()
        {
            var claimed = Listen(typeof(EndlessQuestHandler), nameof(EndlessQuestHandler.OnClaimedReward));
            // Thirty kills do not pay: stars stay at 1000 and no claim is recorded. The count
            // survives Restart, so after 30 more the total of 60 pays sheet row 0. The mission
            // then moves to 2 and the surplus over the target is kept. This only holds if that
            // target lies between 31 and 60.
            EndlessQuestHandler.Instance.AddEnemyKilledByPlayer(30);
            EndlessQuestHandler.Instance.ClaimReward();
            Assert.Equal(1000, GameUnit.Instance.StarNumber);

            Restart();
            EndlessQuestHandler.Instance.AddEnemyKilledByPlayer(30);
            EndlessQuestHandler.Instance.ClaimReward();

            Assert.Equal(1000 + EndlessMissionInfoSheet.Get(0).reward, GameUnit.Instance.StarNumber);
            Assert.Equal(1, Assert.Single(claimed)[0]);
            Assert.Equal(2, EndlessQuestHandler.Instance.CurrentMission);
            Assert.Equal(60 - EndlessMissionInfoSheet.Get(0).target, EndlessQuestHandler.Instance.CurrentEnemy);
        }

        [Fact]
        public void DailyQuestsOpenCountAndPay()
        {
            var completed = Listen(typeof(DailyQuestHandler), nameof(DailyQuestHandler.DailyquestCompleted));
            var claimed = Listen(typeof(DailyQuestHandler), nameof(DailyQuestHandler.DailyQuestClaimed));
            var handler = DailyQuestHandler.Instance;
            // SkyEvent is index 0, so dailyQuestImps[0] and DailyQuestSheet.Get(0) both refer to
            // it. The reference is kept to check that claiming does not replace the entry.
            DailyQuestImp sky = handler.dailyQuestImps[(int)DailyQuestType.SkyEvent];

            handler.ResetQuests();
            foreach (var type in new[] { DailyQuestType.SkyEvent, DailyQuestType.MiniBossStage, DailyQuestType.ExpPotion, DailyQuestType.DestroyBosses, DailyQuestType.Skills })
                handler.OpenQuest(type);
            // GoldField was not opened, so adding progress to it makes nothing claimable. After
            // the restart its progress reads 0.
            handler.PlusQuest(1, DailyQuestType.GoldField);
            Assert.False(handler.CheckCanClaim());
            handler.PlusQuest(DailyQuestSheet.Get(0).target, DailyQuestType.SkyEvent);
            Assert.True(handler.CheckCanClaim());
            handler.ChangeNumberOfMissionComplete(1);
            // The second claim of the same quest is ignored. Only one claim event is raised,
            // carrying the type, the row 0 reward and 1. Gems rise from 0 by exactly that reward.
            handler.ClaimQuest(DailyQuestType.SkyEvent);
            handler.ClaimQuest(DailyQuestType.SkyEvent);

            Assert.Single(completed);
            Assert.Equal(new object[] { DailyQuestType.SkyEvent, DailyQuestSheet.Get(0).reward, 1 }, Assert.Single(claimed));
            Assert.Equal(DailyQuestSheet.Get(0).reward, GameUnit.Instance.GemNumber);
            Assert.Same(sky, handler.dailyQuestImps[0]);
            // After Restart the claimed flag, the completed count of 1 and each quest's target
            // from its sheet row are restored. A quest is still present.
            Restart();
            handler = DailyQuestHandler.Instance;
            Assert.True(handler.dailyQuestImps[0].isClaim);
            Assert.Equal(0, handler.dailyQuestImps[(int)DailyQuestType.GoldField].process);
            Assert.Equal(DailyQuestSheet.Get((int)DailyQuestType.Skills).target, handler.dailyQuestImps[(int)DailyQuestType.Skills].target);
            Assert.Equal(1, handler.NumberOfMissionComplete);
            Assert.False(handler.CheckNoQuest());
        }

        [Fact]
        public void AchievementsClaimTierAfterTier()
        {
            var complete = Listen(typeof(AchievementHandler), nameof(AchievementHandler.AchievementComplete));
            var claims = Listen(typeof(AchievementHandler), nameof(AchievementHandler.AchievementClaim));
            var handler = AchievementHandler.Instance;

            // Ten kills complete the first tier once. Of the two claims only the first pays: stars
            // go from 1000 to 1500. The second claim meets the next tier, 10 of 50, which is not
            // yet done.
            for (int i = 0; i < 10; i++)
                handler.PlusAchievement(AchievementType.DestroyBosses);
            Assert.Single(complete);
            handler.ClaimAchivement(AchievementType.DestroyBosses);
            handler.ClaimAchivement(AchievementType.DestroyBosses);
            Assert.Equal(1500, GameUnit.Instance.StarNumber);
            Assert.Equal(50, handler.GetNumberOfMission(AchievementType.DestroyBosses));
            // A negative rewardStar marks a tier that pays no stars. Its claim after 40 more kills
            // pays 20 gems instead.
            Assert.True(handler.achievements[(int)AchievementType.DestroyBosses].rewardStar < 0);
            handler.PlusAchievement(AchievementType.DestroyBosses, 40);
            handler.ClaimAchivement(AchievementType.DestroyBosses);

            Assert.Equal(2, claims.Count);
            Assert.Equal(20, GameUnit.Instance.GemNumber);
            // The progress of 50 survives the restart and the tier target has moved to 200, so
            // nothing is claimable.
            Restart();
            Assert.Equal(50, AchievementHandler.Instance.achievements[(int)AchievementType.DestroyBosses].numberCurrentOfAchievement);
            Assert.Equal(200, AchievementHandler.Instance.GetNumberOfMission(AchievementType.DestroyBosses));
            Assert.False(AchievementHandler.Instance.CheckCanClaim());
        }

        [Fact]
        public void TheTestToolOpensEverything()
        {
            var tool = new GameObject("Tool").AddComponent<OpenAllDataToTest>();

            // Afterwards every achievement type is expected to be at or past its target. The star
            // counts are expected to be 3 for (1, 1) and (11, 1), and 0 for (12, 1) and (1, 0).
            tool.CompleteAllAchiement();
            tool.OpenModeHard();

            Assert.All(Enum.GetValues<AchievementType>(), type => Assert.True(AchievementHandler.Instance.achievements[(int)type].numberCurrentOfAchievement >= AchievementHandler.Instance.GetNumberOfMission(type)));
            Assert.True(AchievementHandler.Instance.CheckCanClaim());
            Assert.Equal((3, 3, 0, 0), (ClientDataCache.GetLevelStarCountXY(1, 1), ClientDataCache.GetLevelStarCountXY(11, 1), ClientDataCache.GetLevelStarCountXY(12, 1), ClientDataCache.GetLevelStarCountXY(1, 0)));
        }

        [Fact]
        public void AClaimedLastTierStaysDone()
        {
            var handler = AchievementHandler.Instance;
            // 100000 passes every tier of Power. Over the five claims stars rise by 500 and then
            // 2000 above the starting 1000. Nothing is claimable afterwards, so the claimed last
            // tier does not reopen.
            handler.PlusAchievement(AchievementType.Power, 100000);

            for (int i = 0; i < 5; i++)
                handler.ClaimAchivement(AchievementType.Power);

            Assert.Equal(1000 + 500 + 2000, GameUnit.Instance.StarNumber);
            Assert.False(handler.CheckCanClaim());
        }
    }
}
