/*
 * Each test builds the menu scene fresh, sets static flags or saved data first where it needs to,
 * steps or runs the engine, and then checks what the hub, map, popups and helpers show. Flags must
 * be set before BuildMenu when they describe how the player arrived at the menu; otherwise they
 * are set afterwards to drive a single call. Engine.Step advances one frame and Engine.Run
 * advances by seconds, so a test picks one or the other depending on whether an effect is
 * immediate or delayed. The last few tests use no scene at all and check timers, difficulty
 * scaling and profile snapshots directly.
 */
using System.Linq;
using Elite.Data;
using NewUI_1;
using Squadron1943.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using ZenveZa;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Replaced by BuildMenu in each test; the shortcuts below read through it and are only
        /// valid after BuildMenu.
        /// </summary>
        MenuScene scene;
        ZUIManager zui => scene.zui;
        ShowPopUpChoose hub => scene.hub;
        LevelsMap map => scene.map;
        SetLastLevelUnlock labels => scene.labels;
        Transform[] lines => scene.lines;
        Sprite dot => scene.dot;
        Sprite grey => scene.grey;

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts with launch statics.
        /// </summary>
        public MenuTests() => MenuScene.ResetStatics();

        /// <summary>
        /// Kept apart from the constructor so a test can set statics before the scene exists.
        /// </summary>
        void BuildMenu() => scene = new MenuScene();
        Popup P(string name) => scene.P(name);
        bool Shown(string name) => scene.Shown(name);
        /// <summary>
        /// Equals the current level number because the levels are placed at x = level.
        /// </summary>
        float CharacterAt => map.character.position.x;

        [Fact]
        public void TheHubShowsTheBalancesUntilItIsGone()
        {
            // Set before the build; the later check expects the menu to put it back to 1.
            Time.timeScale = 0.5f;
            BuildMenu();
            Engine.Step();

            Assert.Equal(("1000", "0", "250/100"), (hub.textStar.text, hub.textGem.text, hub.textDogtag.text));
            GameUnit.Instance.AddGem(5);
            DogTagHandler.Instance.MinusDogTag(5);
            // There is no Step between the changes and this check, so the texts must update as
            // soon as the balances change.
            Assert.Equal(("5", "245/100"), (hub.textGem.text, hub.textDogtag.text));
            Assert.Equal(1f, Time.timeScale);
            var music = MusicBase.Instance.GetComponent<AudioSource>();
            Assert.True(music.isPlaying && music.loop && music.clip == MusicBase.Instance.music[0]);
            // The last AddGem has no assertion; the test fails only if it throws once the hub is
            // destroyed.
            Object.Destroy(hub.gameObject);
            Engine.Step();
            GameUnit.Instance.AddGem(5);
        }

        [Fact]
        public void ReturningToTheMenuOpensWhereThePlayerCameFrom()
        {
            // These describe how the player came back to the menu, so they are set before the
            // build.
            ShowPopUpChoose.checkGoUIUpgrade = ShowPopUpChoose.checkGoUISelectMap = ShowPopUpChoose.isFightBoss = StepBarSelectPlane.isTryPlayGame = true;
            BuildMenu();
            Engine.Step();

            // When both flags are set, UIUpgrade opens and UISelectMap does not; only the upgrade
            // and try-play flags are cleared.
            Assert.True(Shown("UIUpgrade") && !Shown("UISelectMap"));
            Assert.False(ShowPopUpChoose.checkGoUIUpgrade || StepBarSelectPlane.isTryPlayGame);
            Assert.True(ShowPopUpChoose.checkGoUISelectMap);
            // With isFightBoss set, ModeIntercept is not open on the first frame and opens within
            // half a second.
            Assert.False(Shown("ModeIntercept"));
            Engine.Run(0.5f);
            Assert.True(Shown("ModeIntercept"));

            Restart();
            ShowPopUpChoose.checkGoUISelectLevel = true;
            BuildMenu();
            Engine.Step();
            // checkGoUISelectLevel opens both the map popup and the level popup.
            Assert.True(Shown("UISelectMap") && Shown("UISelectLevel"));
        }

        [Fact]
        public void TheCharacterGoesToTheHighestLevelFirstThenToTheLastOpened()
        {
            BuildMenu();
            Engine.Step();
            // On a fresh launch the character stands on level 1.
            Assert.Equal(1, CharacterAt);

            ClientDataCache.OpenLevelHard = 4;
            hub.ChosseModePlay(1);
            // Choosing mode 1 moves the character to the stored hard-mode level straight away,
            // without a frame.
            Assert.Equal(4, CharacterAt);
        }

        [Fact]
        public void AfterAWinTheCharacterWalksToTheNextLevel()
        {
            // The third argument is the mode, as the unlock checks in later tests show.
            for (int level = 1; level <= 5; level++) LevelsMap.CompleteLevel(level, 1, 0);
            // Stored lower than the five completed levels; after the build it reads 6, the level
            // after the last one completed.
            ClientDataCache.LevelHighestNormalMode = 3;
            // Marks this as a return to the menu rather than the first launch.
            Set(typeof(ShowPopUpChoose), "firstInGame", false);
            ClientDataCache.OpenLevelNormal = 6;
            ShowPopUpChoose.isWin = true;
            BuildMenu();
            Engine.Step();

            Assert.Equal(6, ClientDataCache.LevelHighestNormalMode);
            // The character starts on the opened level 6; the walk to 7 follows the bump of the
            // opened level after half a second.
            Assert.Equal(6, CharacterAt);
            Assert.False(ShowPopUpChoose.isWin);
            Engine.Run(0.5f);
            Assert.Equal(7, ClientDataCache.OpenLevelNormal);
            Engine.Run(1.2f);
            // After 1.7 seconds in total the character has reached x 7.
            Assert.Equal(7, CharacterAt);

            // A stored value above what completed levels give, 20 against 6, is kept through a
            // rebuild.
            ClientDataCache.LevelHighestNormalMode = 20;
            Restart();
            BuildMenu();
            Engine.Step();
            Assert.Equal(20, ClientDataCache.LevelHighestNormalMode);
        }

        [Fact]
        public void TappingALevelOpensItsBriefing()
        {
            // Set to true so the test can show that selecting a level clears all three.
            ShowPopUpChoose.isFightBoss = ShowPopUpChoose.isFightEndLess = Helper.isAssaultMode = true;
            BuildMenu();
            Engine.Step();

            LevelsMap.OnLevelSelected(7);

            Assert.Equal(7, ShowPopUpChoose.openLevel);
            Assert.False(ShowPopUpChoose.isFightBoss || ShowPopUpChoose.isFightEndLess || Helper.isAssaultMode);
            Assert.True(Shown("UISelectLevel"));
            Assert.Equal(7, CharacterAt);
            // The camera follows to x 7, level 7's position.
            Assert.Equal(7, Camera.main.transform.position.x);
            Assert.Equal(7, ClientDataCache.OpenLevelNormal);
        }

        [Fact]
        public void ChoosingAModeRedrawsTheMapForIt()
        {
            // Levels 1 to 3 are completed in mode 1 only.
            for (int level = 1; level <= 3; level++) LevelsMap.CompleteLevel(level, 111, 1);
            BuildMenu();
            var picture = Make<UpdateHinhAnhModePlay>("ModePicture", init: u => (u.spriteRenderer, u.sprites) = (Make<SpriteRenderer>("Picture"), new[] { new Sprite() }));
            Engine.Step();
            // Cleared after Start, so the final check proves ChosseModePlay set the sprite.
            picture.spriteRenderer.sprite = null;

            hub.ChosseModePlay(1);

            Assert.Equal(1, ShowPopUpChoose.modePlay);
            // Three levels completed in mode 1 give highest level 4.
            Assert.Equal(4, map.LevelHighest);
            Assert.Equal(4, LevelsMap.logLevelHighest);
            // Node index 3 is level 4: its part 3 is shown and its part 1 hidden.
            Assert.True(labels.transform.GetChild(3).GetChild(3).gameObject.activeSelf);
            Assert.False(labels.transform.GetChild(3).GetChild(1).gameObject.activeSelf);
            Assert.Same(picture.sprites[0], picture.spriteRenderer.sprite);
        }

        [Fact]
        public void TheMapLabelsAndPathsFollowTheHighestLevel()
        {
            BuildMenu();
            Engine.Step();
            // With nothing completed, every path dot uses the grey sprite.
            Assert.All(lines, l => Assert.Same(grey, l.GetChild(0).GetComponent<SpriteRenderer>().sprite));

            LevelsMap.CompleteLevel(1, 111, 0);
            // Called directly, without a frame, to redraw labels and paths.
            labels.SetPosLastUnlock();

            // Completing level 1 in mode 0 unlocks level 2 in that mode only.
            Assert.False(LevelsMap.IsLevelLockedAtMode(2, 0));
            Assert.True(LevelsMap.IsLevelLockedAtMode(2, 1));
            // Only the first path turns to the dot sprite; the next stays grey.
            Assert.Same(dot, lines[0].GetChild(0).GetComponent<SpriteRenderer>().sprite);
            Assert.Same(grey, lines[1].GetChild(0).GetComponent<SpriteRenderer>().sprite);
            // Part 4 appears on level 2's node and not on level 1's.
            Assert.True(labels.transform.GetChild(1).GetChild(4).gameObject.activeSelf);
            Assert.False(labels.transform.GetChild(0).GetChild(4).gameObject.activeSelf);
        }

        [Fact]
        public void TheHubButtonsOpenTheirPopups()
        {
            BuildMenu();
            Engine.Step();
            var profile = Make<ProfileRanking>("Profile");
            int quits = 0;
            // Counts quit requests; exactly one is expected, from Yes.
            Application.quitting += () => quits++;

            hub.FightBoss();
            hub.PlayEndLess();
            // With no account name, PlayEndLess opens UIRegister.
            Assert.True(Shown("ModeIntercept") && Shown("UIRegister"));
            // Before a name is set, Ranking turns on the profile's ranking flag.
            Assert.False(profile.isShowRanking);
            hub.Ranking();
            Assert.True(profile.isShowRanking);
            AccountManager.Instance.Name = "Ace";
            hub.Ranking();
            hub.PlayEndLess();
            hub.OnlineReward();
            hub.OpenChargeDogTag();
            hub.ShowPopUp(0);
            // With a name set, the four calls before ShowPopUp must each leave its popup shown.
            Assert.True(new[] { "UILocalRanking", "ModeAssault", "PanelOnlineReward", "DogTagCharger" }.All(Shown));
            Assert.Equal("Setting", zui.CurActivePopup.name);
            hub.ClosePopup();
            hub.No();
            Assert.False(Shown("Setting") || Shown("DogTagCharger"));
            hub.ShowMenu("MenuShop");
            hub.OpenChargeDogTag();
            Assert.Equal(5, ZUIPopupStack.Instance.mAllStack.Count);
            // Turned off so the final check shows that the calls after it turn EscIsBack back on.
            zui.EscIsBack = false;
            hub.PlayPopUpEnoughMedal();
            hub.CloseAndClearStackPopup();
            hub.Yes();
            Assert.True(zui.EscIsBack);
            Assert.Empty(ZUIPopupStack.Instance.mAllStack);
            Assert.Equal(1, quits);
        }

        [Fact]
        public void ScrollPagesFollowTheNavBar()
        {
            BuildMenu();
            // Added before the first Step so the scroll parts start already wired together.
            var scroll = scene.AddScroll();
            var (snap, supplies) = (scroll.horizontalScrollSnap, scroll.uiSupplies);
            Engine.Step();

            NavManager.Instance.BtnFuncItemClicked(3);
            // Nav item 3 selects the upgrade menu, page 3 in the scroll's menu order.
            Assert.Equal(("MenuUpgrade", 3), (zui.CurActiveMenu.name, snap.CurrentPage));
            Assert.True(NavManager.Instance.selectedItems[3].activeSelf && !NavManager.Instance.selectedItems[0].activeSelf);
            // The weapon preview shows only while the upgrade page is current and is hidden again
            // once another item is chosen.
            Assert.True(scroll.menuAdvancedUpgrade.previewWeapons[0].activeSelf);
            Engine.Run(1f);
            // One second on the upgrade page opens the UIUpgrade popup.
            Assert.True(Shown("UIUpgrade"));
            zui.ClosePopup();
            NavManager.Instance.BtnFuncItemClicked(1);
            // Moving from item 3 to item 1 keeps 3 as the previous item.
            Assert.Equal(3, NavManager.previousNavItem);
            Assert.False(scroll.menuAdvancedUpgrade.previewWeapons[0].activeSelf);
            supplies.OnClickTabSupplies();
            scroll.DefaultMenuShopWhenSwitchMenu();
            scroll.DefaultMenuSupplyWhenSwitchMenu();
            // After the reset calls, the first pack-shop tab and the supplies tab are shown.
            Assert.True(hub.TypesPackShop[0].activeSelf && supplies.suppliesTab.activeSelf);

            scroll.GoToHomeInstantly();
            // Page 2 is home, and the content offset is reached at once, not animated.
            Assert.Equal((-1440f, 2), (scroll.contentScrollViewRectTransform.anchoredPosition.x, snap.CurrentPage));
            scroll.DefaultMenuSupplyWhenSwitchMenu();
            // After going home, the supply reset picks the free-gift tab instead.
            Assert.True(supplies.freeGiftTab.activeSelf && !supplies.suppliesTab.activeSelf);
            hub.ButtonAddStar();
            // ButtonAddStar jumps to the shop page with nav item 0 selected.
            Assert.Equal(("MenuShop", 0, 0), (zui.CurActiveMenu.name, snap.CurrentPage, NavManager.Instance.selectedItems.ToList().FindIndex(o => o.activeSelf)));
            Assert.True(hub.TypesPackShop[1].activeSelf && !hub.TypesPackShop[0].activeSelf);
            Assert.True(scroll.scrollViewMenu.GetComponent<ScrollRect>().enabled);
            zui.OpenPopup("Setting");
            hub.ButtonAddGem();
            // With a popup open, ButtonAddGem turns scrolling off.
            Assert.False(scroll.scrollViewMenu.GetComponent<ScrollRect>().enabled);
            scroll.SetScrollMenuWhenBack();
            // Coming back returns the scroll to the home page.
            Assert.Equal(2, snap.CurrentPage);
            zui.OpenPopup("UISelectMap");
            scroll.DeactiveScrollMenuWhenGoToUISelectMap();
            Assert.False(scroll.scrollViewMenu.activeSelf);
        }

        [Fact]
        public void TheBriefingShowsTheLevelAndSpendsDogTagsToPlay()
        {
            // Seeds level 5's saved challenge data before the build.
            ClientDataCache.SetLevelStarCountXY(5, 0, 110);
            for (int level = 1; level <= 4; level++) LevelsMap.CompleteLevel(level, 1, 0);
            BuildMenu();
            // Two frames at sixty per second.
            Engine.Run(2 / 60f);
            Image I(string name) => Make<Image>(name);
            // Set before the popup opens, because opening it fills the briefing for this level.
            ShowPopUpChoose.openLevel = 5;
            var briefing = Make<UISelectLevel>("Briefing", P("UISelectLevel").transform, b =>
            {
                (b.txtLevel, b.rewardStarValues, b.rewardGemValues, b.rewardModuleValues) = (Make<Text>("Level"), Make<Text>("Gold"), Make<Text>("Gem"), Make<Text>("Module"));
                (b.imagesDifficultySelect, b.imagesDifficultyLock, b.imagesChallengeDone) = (new[] { I("n"), I("h"), I("c") }, new[] { I("n"), I("h"), I("c") }, new[] { I("win"), I("gold"), I("hp") });
                (b.rewardStarTick, b.rewardGemTick, b.rewardModuleTick, b.uiUpgradePopup) = (I("t"), I("t"), I("t"), P("UIUpgrade"));
                b.buttonPlay = Make<Button>("Play");
                // The test later reads this effect's enabled state alongside the play button.
                b.buttonPlay.gameObject.AddComponent<Coffee.UIExtensions.UIEffect>();
                b.gameObject.AddComponent<LevelGoal>().completeMissionText = Make<Text>("Goal");
                (b.GetComponent<LevelGoal>().hpGoalText, b.GetComponent<LevelGoal>().killedGoalText) = (Make<Text>("Hp"), Make<Text>("Killed"));
            });
            // Opening the popup is what fills the briefing, so the checks below need no frame.
            zui.OpenPopup(P("UISelectLevel"));

            Assert.Equal("Level 5", briefing.txtLevel.text);
            // Opening the briefing for level 5 switches the play mode to 1.
            Assert.Equal(1, ShowPopUpChoose.modePlay);
            // Normal and hard are unlocked; the third difficulty is still locked.
            Assert.Equal(new[] { false, false, true }, briefing.imagesDifficultyLock.Select(i => i.enabled));
            // Level 5 shows the hard gold value from sheet row 4.
            Assert.Equal(RewardWhenCompleteMissionSheet.Get(4).hard_gold.ToString(), briefing.rewardStarValues.text);
            Assert.False(briefing.rewardStarTick.enabled);
            briefing.OnClickChangeDifficulty(0);
            // In normal difficulty the first two challenges show as done, which also ticks the
            // star reward.
            Assert.Equal(new[] { true, true, false }, briefing.imagesChallengeDone.Select(i => i.enabled));
            Assert.True(briefing.rewardStarTick.enabled);
            Assert.Equal("Finish with 50% HP remaining", briefing.GetComponent<LevelGoal>().hpGoalText.text);
            Assert.True(briefing.buttonPlay.interactable);

            DogTagHandler.Instance.SetDogTag(4);
            // Adding zero leaves four tags, but the button must still refresh and show as not
            // playable.
            DogTagHandler.Instance.AddDogTag(0);
            Assert.False(briefing.buttonPlay.interactable);
            Assert.True(briefing.buttonPlay.GetComponent<Coffee.UIExtensions.UIEffect>().enabled);
            briefing.OnClickButtonPlay();
            Engine.Step();
            // With too few tags, Play does not load the Loading scene.
            Assert.NotEqual("Loading", SceneManager.GetActiveScene().name);
            zui.ClosePopup(P("UISelectLevel"));
            // Four plus six gives ten tags.
            DogTagHandler.Instance.AddDogTag(6);
            zui.OpenPopup(P("UISelectLevel"));
            Assert.True(briefing.buttonPlay.interactable);
            briefing.OnClickButtonUpgrade();
            Assert.True(Shown("UIUpgrade"));
            briefing.OnClickButtonMap();
            briefing.OnClickButtonPlay();
            Engine.Step();
            // Ten minus five: playing here costs five tags.
            Assert.Equal(5, DogTagHandler.Instance.NumberOfDogTag);
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void SettingsFollowTheSettingHandler()
        {
            BuildMenu();
            var settings = Make<SettingsManager>("Settings", init: s =>
            {
                (s.PopUpSettingLanguage, s.mSource, s.imgLanguage) = (new GameObject(), Make<I2.Loc.LanguageSource>("Source"), new[] { Make<Transform>("English"), Make<Transform>("Other") });
                (s.slideSensivity, s.imgButtonMusic, s.imgButtonSound, s.lineSwitchCtrl) = (Make<Slider>("Sensivity", null, x => x.maxValue = 5), Make<Image>("Music"), Make<Image>("Sound"), Make<RectTransform>("Line"));
                (s.sprMusicOn, s.sprMusicOff, s.sprSoundOn, s.sprSoundOff) = (new Sprite(), new Sprite(), new Sprite(), new Sprite());
                (s.imgCtrlDirective, s.imgCtrlRelative, s.imgLayoutLeft, s.imgLayoutRight) = (new GameObject(), new GameObject(), new GameObject(), new GameObject());
            });
            Engine.Step();
            // At start the first language entry is shown and the other hidden.
            Assert.True(settings.imgLanguage[0].gameObject.activeSelf && !settings.imgLanguage[1].gameObject.activeSelf);
            Assert.Same(settings.sprMusicOn, settings.imgButtonMusic.sprite);

            settings.SwitchMusic();
            settings.SwitchSound();
            settings.SwitchControl(0);
            settings.SwitchLayout();
            // A short run lets the control line settle at its angle.
            Engine.Run(0.1f);

            Assert.Same(settings.sprMusicOff, settings.imgButtonMusic.sprite);
            Assert.Same(settings.sprSoundOff, settings.imgButtonSound.sprite);
            Assert.Equal(0f, MusicBase.Instance.GetComponent<AudioSource>().volume);
            Assert.Equal(0f, SoundBase._instance.GetComponent<AudioSource>().volume);
            // SwitchControl(0) selects direct control.
            Assert.Equal(ControlType.Direct, SettingHandler.Instance.GetControlType());
            Assert.True(settings.imgCtrlDirective.activeSelf);
            Assert.Equal(0f, settings.lineSwitchCtrl.eulerAngles.z, 2);
            // SwitchLayout moves the skill to the right side.
            Assert.Equal(SkillPosition.Right, SettingHandler.Instance.GetSkillPosition());
            settings.SwitchControl(1);
            Engine.Run(0.1f);
            // Control 1 turns the line to 265 degrees.
            Assert.Equal(265f, settings.lineSwitchCtrl.eulerAngles.z, 2);

            // With time stopped, the sensitivity snap below must still finish within the run.
            Time.timeScale = 0;
            settings.slideSensivity.value = 2.6f;
            settings.DropHandleSensivity();
            Engine.Run(0.2f);
            // Dropping the handle at 2.6 snaps to 3, in both the handler and the slider.
            Assert.Equal(3, SettingHandler.Instance.GetSensivity());
            Assert.Equal(3f, settings.slideSensivity.value);
        }

        [Fact]
        public void TheOldSettingsPanelMutesSoundAndMusic()
        {
            BuildMenu();
            Engine.Step();
            // Sound starts muted, so the sound-off icon should show once the panel starts.
            SoundBase._instance.GetComponent<AudioSource>().volume = 0;
            var panel = Make<Transform>("Setting");
            // The panel is built as Setting/Image/Sound/SoundOff and Setting/Image/Music/MusicOff
            // before the component is added.
            var soundOff = Make<Transform>("SoundOff", Make<Transform>("Sound", Make<Transform>("Image", panel))).gameObject;
            var musicOff = Make<Transform>("MusicOff", Make<Transform>("Music", panel.Find("Image"))).gameObject;
            var setting = panel.gameObject.AddComponent<Setting>();
            Engine.Step();
            Assert.True(soundOff.activeSelf && !musicOff.activeSelf);

            setting.SoundOff(soundOff);
            setting.MusicOff(musicOff);

            // Turning sound back on saves 1, and muting music saves 0.
            Assert.Equal((1f, 0f), (PlayerPrefs.GetFloat("Sound"), PlayerPrefs.GetFloat("Music")));
            Assert.True(!soundOff.activeSelf && musicOff.activeSelf);
        }

        [Fact]
        public void ASecondSoundOrMusicIsDestroyed()
        {
            BuildMenu();
            var sound = Make<SoundBase>("Copy");
            var music = Make<MusicBase>("CopyMusic");
            Engine.Step();

            // Unity's == returns true for objects destroyed by the first Step.
            Assert.True(sound == null && music == null);
            SettingHandler.Instance.ChangeSoundSetting();
            // The remaining sound instance is the one muted by the setting change.
            Assert.Equal(0f, SoundBase._instance.GetComponent<AudioSource>().volume);
        }

        [Fact]
        public void SmallMenuBehaviours()
        {
            BuildMenu();
            Make<ButtonPlay>("Play").OnClickPlay();
            // ButtonPlay opens the map popup.
            Assert.True(Shown("UISelectMap"));

            Camera.main.aspect = 0.5f;
            // A narrow aspect of 0.5 matches width (0); 0.75 matches height (1).
            Assert.Equal(0f, Make<CheckRatioCanvas>("Canvas", init: c => c.scaler = Make<CanvasScaler>("Scaler")).scaler.matchWidthOrHeight);
            Camera.main.aspect = 0.75f;
            Assert.Equal(1f, Make<CheckRatioCanvas>("Canvas", init: c => c.scaler = Make<CanvasScaler>("Scaler")).scaler.matchWidthOrHeight);

            var click = Make<ClickButtonSetup>("Click");
            click.ScaleButtonWhenClick();
            float peak = 0;
            // The scale is read before each Step, keeping the largest value seen over twenty
            // frames.
            for (int frame = 0; frame < 20; frame++, Engine.Step()) peak = System.Math.Max(peak, click.transform.localScale.x);
            Assert.Equal(1.05f, peak, 3);
            // After the pulse the button is back to scale 1.
            Assert.Equal(1f, click.transform.localScale.x);

            // A static flag, cleared so the first box behaves as on a fresh launch.
            HideBoxMenu.flagOpen = false;
            var first = Make<HideBoxMenu>("Box", init: b => b.groupHide = new GameObject());
            var later = Make<HideBoxMenu>("Box", init: b => b.groupHide = Make<Transform>("Group", active: false).gameObject);
            Assert.False(first.gameObject.activeSelf);
            Assert.True(later.gameObject.activeSelf && later.groupHide.activeSelf);
            Engine.Run(1.1f);
            // The second box stays open with its group shown, then hides within 1.1 seconds.
            Assert.False(later.gameObject.activeSelf);

            PlayerPrefs.SetInt(DataPlayerPrefs.KEY_TOP, 1);
            var top = Make<RotateLevel>("Top", init: r => { Make<Animator>("L0", r.transform); Make<Animator>("L1", r.transform); });
            Engine.Step();
            // With the top key set, the second animator ends in the unlocked state.
            Assert.Equal("TopLVunlock", top.transform.GetChild(1).GetComponent<Animator>().currentState);
        }

        [Fact]
        public void ComponentTimersEndWithTheirOwner()
        {
            var owner = Make<Transform>("Owner");
            int delayed = 0, repeated = 0, completed = 0;
            owner.Delay(1f, () => delayed++);
            // This owner is destroyed before its delay ends, so its +10 never lands.
            Make<Transform>("Other").Delay(1f, () => delayed += 10);
            Object.Destroy(GameObject.Find("Other"));
            owner.DoActionEveryTime(0.5f, () => repeated++, () => completed++, true);

            Engine.Run(2.05f);
            // Five repeats in 2.05 seconds at 0.5-second spacing means a call at the start as well
            // as at 0.5, 1.0, 1.5 and 2.0.
            Assert.Equal((1, 5), (delayed, repeated));
            owner.gameObject.SetActive(false);
            Engine.Run(1f);

            // Deactivating the owner stops the repeats and runs the completion callback once.
            Assert.Equal((5, 1), (repeated, completed));
        }

        [Fact]
        public void EnemiesScaleWithTheLevelAndMode()
        {
            // With all statics at launch values, HP power is -1.
            Assert.Equal(-1f, Helper.GetHPPower());
            ShowPopUpChoose.openLevel = 12;
            ShowPopUpChoose.modePlay = 2;
            Assert.Equal(EnemyUpgradeSheet.Get(2).crazyhpPower, Helper.GetHPPower());
            StepBarSelectPlane.isTryPlayGame = true;
            // Try-play overrides the level and mode, giving -1 and 1.
            Assert.Equal((-1f, 1f), (Helper.GetHPPower(), Helper.GetHitPower()));
            StepBarSelectPlane.isTryPlayGame = false;
            Helper.isDemo = true;
            // Demo mode fixes HP power at 3.
            Assert.Equal(3f, Helper.GetHPPower());
            Helper.isDemo = false;
            Assert.Equal(1f, Helper.GetHitPower());
            ShowPopUpChoose.openLevel = 15;
            // Hit power rises with the level: 1 at level 12, 2 at 15, 4 at 30.
            Assert.Equal(2f, Helper.GetHitPower());
            ShowPopUpChoose.openLevel = 30;
            Assert.Equal(4f, Helper.GetHitPower());

            Helper.isAssaultMode = true;
            EndEndLess.currentWave = 3;
            Assert.Equal(AssaultDifficultySheet.Get(3).multiplier, Helper.GetBulletDamagePower());
            EndEndLess.currentWave = 99;
            // Wave 3 uses sheet row 3; wave 99 uses row 9.
            Assert.Equal(AssaultDifficultySheet.Get(9).multiplier, Helper.GetBulletDamagePower());
        }

        [Fact]
        public void TheProfileInfoSnapshotRoundTrips()
        {
            AirCraftHandler.Instance.ChooseAirCraft(AirCraftKind.Osprey);
            UpgradePlayer.SaveUpgrade(5, UpgradeKind.BulletDamage, 9);
            UpgradePlayer.SaveUpgrade(2, UpgradeKind.Fuel, 4);
            // Plane 5 is the current plane, so its damage upgrade is the one reported.
            ShowPopUpChoose.curPlayer = 5;

            var info = PlayerProfileInfo.GetCurProfile();
            var details = PlayerUpgradeInfo.GetCurProfileDetails();

            Assert.Equal((9, 5, ""), (info.upgradeDam, info.playerCurChoosse, info.listPlane));
            // One detail entry for each of ten aircraft; entry 2 carries the fuel level saved for
            // it.
            Assert.Equal(10, details.aircraftUpgradeDetails.Count);
            Assert.Equal(4, details.aircraftUpgradeDetails[2].fuelLv);
            // The snapshot survives conversion to a string and back.
            Assert.Equal(9, PlayerProfileInfo.StringToObject(info.ToString()).upgradeDam);
        }
    }
}
