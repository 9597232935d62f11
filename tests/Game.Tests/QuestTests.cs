/*
 * Builds the quest strip, achievement tab, badges, tutorial, timers and an enemy in code with Make
 * and Hidden, fills the serialized fields those components read, then steps the engine and checks
 * text, active flags and currency. Progress lives in singletons such as DailyQuestHandler and
 * AchievementHandler. The built views read and change it through them, so the assertions check
 * both the view and the handler. Restart splits several tests into phases that check what comes
 * back from storage. Wherever the wall clock is read, the assertions allow about a second of
 * drift.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Elite.Data;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class QuestTests : GameTest
    {
        static DailyQuestHandler Quests => DailyQuestHandler.Instance;

        /// <summary>The daily quest strip: the manager, its progress bar with five icons, a bar for each quest type, the gem that flies on a claim.</summary>
        static QuestManager QuestStrip()
        {
            // These are built before the strip so they already exist when its components start.
            Make<SoundBase>("SoundBase");
            Make<SpawnPool>("Money", init: p => p.poolName = "SpawnGemUIAchievement");
            Make<PoolSpawnMoney>("MoneyFx", init: m => (m.parrentRootCanvas, m.gemTransformUI) = (new GameObject("Canvas").transform, new GameObject("GemCounter").transform));
            // The gem starts inactive. After a claim, each claimed bar is expected to hold its own
            // active child named FlyingGem.
            var gem = Make<AnimMoneyUICtrl>("FlyingGem", active: false, init: a => (a.target, a.animUI) = (Make<RectTransform>("TargetGem"), new RectTransform[0]));
            Make<ProgressQuest>("Progress", init: p =>
            {
                // The maximum of 5 matches the five icons, one per quest that can be open at once.
                p.slideProgressQuest = Make<Slider>("Slide", p.transform, s => s.maxValue = 5);
                p.listIcon = Enumerable.Range(0, 5).Select(i => Make<Image>("Icon" + i, p.transform)).ToArray();
                (p.iconTickR1, p.iconTickR3, p.popupReaward, p.rewardR1, p.rewardR3) = (Hidden("TickR1"), Hidden("TickR3"), Hidden("Popup"), Hidden("R1"), Hidden("R3"));
            });
            return Make<QuestManager>("Quests", init: q =>
            {
                (q.groupUI, q.txtTimerResetQuest, q.eventsClaim) = (new GameObject("Group"), Make<Text>("ResetIn"), new UnityEngine.Events.UnityEvent());
                // One bar per DailyQuestType, in enum order, so listQuestBarObject[(int)type] is
                // that type's bar. The SkyEvent lookup below relies on this.
                q.listQuestBarObject = Enum.GetValues(typeof(DailyQuestType)).Cast<DailyQuestType>().Select(type => Make<BarQuest>(type.ToString(), q.transform, b =>
                {
                    Text T(string name) => Make<Text>(name, b.transform);
                    (b.typeQuest, b.txtName, b.txtDescription, b.txtValueProgress, b.txtValueClaim) = (type, T("Name"), T("Description"), T("Progress"), T("Reward"));
                    (b.iconQuest, b.imgValueProgress, b.btnClaim, b.gemSpawnUIObj, b.rectCloneSpawnUI) = (Make<Image>("Icon", b.transform), Make<Image>("Fill", b.transform), Make<Button>("Claim", b.transform), gem.transform, Make<RectTransform>("GemStart", b.transform));
                })).ToList();
            });
        }

        /// <summary>
        /// Only bars whose own object is active count. These are the ones the manager chose to
        /// show.
        /// </summary>
        static List<BarQuest> Shown(QuestManager strip) => strip.listQuestBarObject.Where(b => b.gameObject.activeSelf).ToList();

        [Fact]
        public void DailyQuestsResetOnTheFirstDayPayEachClaimAndTheThirdAndFifthAndResetAtMidnight()
        {
            var resets = Listen(typeof(QuestManager), nameof(QuestManager.OnResetQuest));
            var strip = QuestStrip();
            // The first run is expected to open five quests and show each at 0/target. It also
            // sets InitFirstQuest to 1.
            Engine.Run(0.1f);
            Assert.Equal((5, 5, 1), (Shown(strip).Count, Quests.dailyQuestImps.Count(q => q.isOpen), ClientDataCache.InitFirstQuest));
            Assert.All(Shown(strip), b => Assert.Equal($"0/{DailyQuestSheet.Get((int)b.typeQuest).target}", b.txtValueProgress.text));
            var open = Shown(strip).Select(b => b.typeQuest).ToList();
            Assert.All(open, type => Assert.True(Quests.dailyQuestImps[(int)type].isOpen));
            // Destroying the strip and stepping is expected to store today's time in
            // QuestLastTime, in the "yyyy/MM/dd HH:mm:ss" form.
            UnityEngine.Object.Destroy(strip.gameObject);
            Engine.Step();
            Assert.Equal(DateTime.Now.Date, DateTime.ParseExact(ClientDataCache.QuestLastTime, "yyyy/MM/dd HH:mm:ss", null).Date);

            Restart();
            var culture = CultureInfo.CurrentCulture;
            // th-TH uses the Thai Buddhist calendar by default, so culture-dependent date parsing
            // or formatting would shift the year. Showing the same five quests afterwards proves
            // the stored day was still read as today and nothing was reset.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            // Each open quest is filled to its own target before the strip is built, so every bar
            // starts claimable.
            foreach (var type in open) Quests.PlusQuest(Quests.dailyQuestImps[(int)type].target, type);
            strip = QuestStrip();
            Engine.Run(0.1f);
            var bars = Shown(strip);
            Assert.Equal(open, bars.Select(b => b.typeQuest));
            var sky = strip.listQuestBarObject[(int)DailyQuestType.SkyEvent];
            // SkyEvent's bar is forced active so its name and description can be read even when
            // SkyEvent is not among the open quests.
            sky.gameObject.SetActive(true);
            Assert.Equal(("Sky event", $"Play {sky.data.target} sky events"), (sky.txtName.text, sky.txtDescription.text));
            Assert.All(bars, b => Assert.Equal(($"{b.data.target}/{b.data.target}", true), (b.txtValueProgress.text, b.btnClaim.gameObject.activeSelf)));
            int stars = GameUnit.Instance.StarNumber, gems = GameUnit.Instance.GemNumber;
            // Three claims set the completed count to 3 and pay 1000 stars. The first bar shows
            // "Complete" and hides its button. Gems rise by the sum of the three quests' rewards.
            for (int i = 0; i < 3; i++) bars[i].ClaimRewardQuest();
            Assert.Equal((3, stars + 1000, "Complete", false), (Quests.NumberOfMissionComplete, GameUnit.Instance.StarNumber, bars[0].txtValueProgress.text, bars[0].btnClaim.gameObject.activeSelf));
            Assert.Equal(gems + bars.Take(3).Sum(b => Quests.GetRewardDailyQuest(b.typeQuest)), GameUnit.Instance.GemNumber);
            Assert.All(bars.Take(3), b => Assert.Contains(b.transform.Cast<Transform>(), t => t.name == "FlyingGem" && t.gameObject.activeSelf));
            // The fourth and fifth claims bring the star gain to 3500, so those two pay 2500
            // together on top of the first 1000.
            bars[3].ClaimRewardQuest();
            bars[4].ClaimRewardQuest();
            Assert.Equal(stars + 3500, GameUnit.Instance.StarNumber);

            Engine.Step();
            var left = Helper.CalculateTimeLeftInDay();
            // Either the current second or the one before is accepted, since the clock may tick
            // between the text update and this read.
            Assert.Contains(new[] { left, left - 1 }.Select(s => TimeSpan.FromSeconds(s)), t => strip.txtTimerResetQuest.text.StartsWith($"Reset in {t.Hours:D2}:{t.Minutes:D2}"));
            // Steps the clock past midnight. The reset then sets all progress to 0, reopens five
            // quests, sets the "RQR1" pref back to 0 and raises OnResetQuest once.
            Engine.Step(Helper.CalculateTimeLeftInDay() + 1);
            Engine.Run(0.1f);
            Assert.Equal((0, 5, 0), (Quests.dailyQuestImps.Sum(q => q.process), Quests.dailyQuestImps.Count(q => q.isOpen), PlayerPrefs.GetInt("RQR1")));
            Assert.Single(resets);
            CultureInfo.CurrentCulture = culture;
        }

        [Fact]
        public void AchievementRowsShowProgressAndClaimOnceAWhileTheTabsSwitch()
        {
            Make<SoundBase>("SoundBase");
            AchievementHandler.Instance.PlusAchievement(AchievementType.DestroyBosses, 10);
            AchievementHandler.Instance.PlusAchievement(AchievementType.Power, 3);
            Sprite S(string name) => new Sprite { name = name };
            // The tab is built inactive so that its bars are wired before it first enables.
            var tab = Make<AchievementManager>("Achievements", active: false, init: m =>
            {
                (m.iconAComplete, m.iconAUnComplete, m.iconGem, m.iconStar) = (S("Complete"), S("Incomplete"), S("Gem"), S("Star"));
                m.bars = new[] { AchievementType.Power, AchievementType.DestroyBosses }.Select(type => Make<AchievementBar>(type.ToString(), m.transform, b =>
                {
                    (b.typeA, b.IconReward, b.IconA, b.imgProcessA) = (type, Make<Image>("Reward", b.transform), Make<Image>("State", b.transform), Make<Image>("Fill", b.transform));
                    (b.txtNameA, b.processA, b.txtValueRewardA, b.btnGetReward) = (Make<Text>("Name", b.transform), Make<Text>("Count", b.transform), Make<Text>("Value", b.transform), Make<Button>("Claim", b.transform));
                })).ToList();
            });
            tab.gameObject.SetActive(true);
            Engine.Step();
            var (power, bosses) = (tab.bars[0], tab.bars[1]);
            // Power at 3 of 10 reads as incomplete, with a 500-star reward and its fill at 0.3.
            // DestroyBosses at 10 of 10 is marked onTop and moved to sibling index 0.
            Assert.Equal(("Reach full power", "3/10", "Incomplete", false, "Star", "500"), (power.txtNameA.text, power.processA.text, power.IconA.sprite.name, power.btnGetReward.gameObject.activeSelf, power.IconReward.sprite.name, power.txtValueRewardA.text));
            Assert.Equal((0.3f, "10/10", true, 0), (power.imgProcessA.fillAmount, bosses.processA.text, bosses.onTop, bosses.transform.GetSiblingIndex()));

            // Only one of the two clicks pays, taking stars to 1500. The row then shows the next
            // tier, 10/50, with a gem reward.
            bosses.btnGetReward.onClick.Invoke();
            bosses.btnGetReward.onClick.Invoke();
            Assert.Equal(("10/50", "Gem", 1500), (bosses.processA.text, bosses.IconReward.sprite.name, GameUnit.Instance.StarNumber));
            Engine.Run(0.2f);
            // Forty more kills complete that tier, and the click pays 20 gems.
            AchievementHandler.Instance.PlusAchievement(AchievementType.DestroyBosses, 40);
            bosses.btnGetReward.onClick.Invoke();
            Assert.Equal(20, GameUnit.Instance.GemNumber);

            var tabs = Make<UIQuestAchievement>("Tabs", init: t => (t.lightQuest, t.lightAchievement, t.tabQuest, t.tabAchievement) = (Hidden("LightQ"), Hidden("LightA"), Hidden("TabQ"), Hidden("TabA")));
            // Each tab click lights and shows its own pair and hides the other.
            tabs.OnClickTabAchievement();
            Assert.Equal((false, true, false, true), (tabs.lightQuest.activeSelf, tabs.lightAchievement.activeSelf, tabs.tabQuest.activeSelf, tabs.tabAchievement.activeSelf));
            tabs.OnClickTabQuest();
            Assert.Equal((true, false, true, false), (tabs.lightQuest.activeSelf, tabs.lightAchievement.activeSelf, tabs.tabQuest.activeSelf, tabs.tabAchievement.activeSelf));
        }

        [Fact]
        public void BadgesFollowTicketsFreeBoxesQuestsModulesAndTheModeMasks()
        {
            // With this value set, the assault badge is expected off and the intercept badge on.
            ClientDataCache.AssaultACChosen = 1111;
            var supplies = new Supplies();
            var badges = supplies.badges;
            Engine.Step();
            Assert.Equal((false, true, false), (badges.objNotifyAssaultButton.activeSelf, badges.objNotifyInterceptButton.activeSelf, badges.objNotifyUISupply.activeSelf));
            // One normal box lights its button, the supplies tab and the supply badge, but not the
            // free-gift tab.
            GameUnit.Instance.AddNormalBox(1);
            Assert.Equal((true, true, true, false), (badges.objNotifyNormalBoxButton.activeSelf, badges.objNotifyUISupply_SuppliesTab.activeSelf, badges.objNotifyUISupply.activeSelf, badges.objNotifyUISupply_FreeGiftTab.activeSelf));
            // Once the box timer is set to 0 and a spin ticket is added, the free-gift tab lights
            // and the supplies tab goes dark.
            GameUnit.Instance.SetNormalBoxAfter(0);
            GameUnit.Instance.AddSpinTicket(1);
            Assert.Equal((true, true, false), (badges.objNotifySpinTicket.activeSelf, badges.objNotifyUISupply_FreeGiftTab.activeSelf, badges.objNotifyUISupply_SuppliesTab.activeSelf));

            // A completed quest lights the quest badge and its tab, and claiming clears both. A
            // completed achievement lights the quest badge again, with the achievement tab.
            Quests.ResetQuests();
            Quests.OpenQuest(DailyQuestType.Skills);
            Quests.PlusQuest(Quests.dailyQuestImps[(int)DailyQuestType.Skills].target, DailyQuestType.Skills);
            Assert.Equal((true, true), (badges.objNotifyQuest.activeSelf, badges.objNotifyTabQuest.activeSelf));
            Quests.ClaimQuest(DailyQuestType.Skills);
            Assert.Equal((false, false), (badges.objNotifyQuest.activeSelf, badges.objNotifyTabQuest.activeSelf));
            AchievementHandler.Instance.PlusAchievement(AchievementType.ActiveSkills, 10);
            Assert.Equal((true, true), (badges.objNotifyQuest.activeSelf, badges.objNotifyTabAchievement.activeSelf));

            // 150 modules are enough to light the advanced badge.
            GameUnit.Instance.AddModule(150);
            Assert.True(badges.objNotifyAdvanced.activeSelf);
        }

        [Fact]
        public void TheAchievementTutorialFocusesEachTargetAndMovesOnWithATap()
        {
            Make<SoundBase>("SoundBase");
            var menu = new MenuScene();
            var events = Make<EventSystem>("Events");
            var canvas = Make<GraphicRaycaster>("Canvas");
            // Each target gets an Image so the raycaster can hit it. It is placed at height 960
            // with a 100 by 100 size, so a tap at its x lands inside it.
            Button Target(string name, float x) => Make<Button>(name, canvas.transform, b => { b.gameObject.AddComponent<Image>(); var r = (RectTransform)b.transform; (r.position, r.sizeDelta) = (new Vector3(x, 960, 0), new Vector2(100, 100)); });
            var clicks = new List<string>();
            var (achievements, claim) = (Target("Achievements", 300), Target("btnClaim", 700));
            achievements.onClick.AddListener(() => clicks.Add("achievements"));
            claim.onClick.AddListener(() => clicks.Add("claim"));
            // The raycaster and event system are written into private fields through Set. The
            // first step shows its result at once; the second holds it for 0.5 seconds.
            Notify Step(string name, Button target, float resultAfter) => Make<Notify>(name, init: n =>
            {
                (n.target, n.boxInformation, n.timeShowBoxInformation, n.timeShowResultAfter) = (target.gameObject, Hidden("Info" + name), 1f, resultAfter);
                Set(n, "_raycaster", canvas);
                Set(n, "_eventSystem", events);
            });
            var steps = new[] { Step("Step1", achievements, 0), Step("Step2", claim, 0.5f) };
            var tutorial = Make<TutorialManager>("Tutorial", init: t => (t.blurFocus, t.queueNotify, t.durationTweening) = (Make<Transform>("Focus", init: f => f.localScale = Vector3.one).gameObject, steps.ToList(), 0.5f));
            Engine.Step();
            // A tap is a press and a release on separate frames, so the input is seen going down
            // and then up.
            void Tap(float x) { Engine.SetMouse(true, new Vector2(x, 960)); Engine.Step(); Engine.SetMouse(false, Vector2.zero); Engine.Step(); }

            // Starting the tutorial turns EscIsBack off, shows step one and moves the focus onto
            // the first target at scale 1.5. It is expected to ease to 1 within the 0.5-second
            // tween.
            tutorial.canTakeActionNotify();
            Assert.Equal((false, true, new Vector3(300, 960, 0), 1.5f), (ZUIManager.Instance.EscIsBack, steps[0].gameObject.activeSelf, tutorial.blurFocus.transform.position, tutorial.blurFocus.transform.localScale.x));
            Engine.Run(0.55f);
            Assert.Equal((1f, true), (tutorial.blurFocus.transform.localScale.x, steps[0].boxInformation.activeSelf));
            // The information box hides after its 1-second display time.
            Engine.Run(1f);
            Assert.False(steps[0].boxInformation.activeSelf);
            // A tap at 500 misses the target and reaches no button. A tap at 300 clicks the
            // achievement button and advances to step two.
            Tap(500);
            Assert.Empty(clicks);
            Tap(300);
            Assert.Equal((new[] { "achievements" }, false, true), (clicks.ToArray(), steps[0].gameObject.activeSelf, steps[1].gameObject.activeSelf), new Comparer());
            Engine.Run(0.6f);
            // Tapping the claim button disables the event system for step two's 0.5-second result
            // delay. After that, input returns, the tutorial hides and EscIsBack is restored.
            Tap(700);
            Assert.Equal((false, "claim"), (events.enabled, clicks.Last()));
            Engine.Run(0.6f);
            Assert.Equal((true, false, true), (events.enabled, tutorial.gameObject.activeSelf, ZUIManager.Instance.EscIsBack));

            // After Restart an empty tutorial hides itself on its first step.
            Restart();
            var again = Make<TutorialManager>("Tutorial", init: t => (t.blurFocus, t.queueNotify) = (new GameObject("Focus"), new List<Notify>()));
            Engine.Step();
            Assert.False(again.gameObject.activeSelf);
            var hint = Make<TutorialSkill>("SkillHint", init: s => s.tapObject = Hidden("Tap"));
            Engine.Step();
            // The skill hint shows its tap marker once. After OnClickSkill, asking again leaves it
            // hidden.
            TutorialSkill.ShowTutorialSkill();
            Assert.True(hint.tapObject.activeSelf);
            hint.OnClickSkill();
            TutorialSkill.ShowTutorialSkill();
            Assert.False(hint.tapObject.activeSelf);
        }

        /// <summary>
        /// The default tuple comparison would compare the arrays by reference, so the arrays are
        /// compared element by element here. Every value hashes to 0, so Equals decides every
        /// comparison.
        /// </summary>
        sealed class Comparer : IEqualityComparer<(string[], bool, bool)>
        {
            public bool Equals((string[], bool, bool) a, (string[], bool, bool) b) => a.Item1.SequenceEqual(b.Item1) && a.Item2 == b.Item2 && a.Item3 == b.Item3;
            public int GetHashCode((string[], bool, bool) value) => 0;
        }

        static UITimeManager EventTimer(string id, ActionTimeOver over = ActionTimeOver.EventOver) => Make<UITimeManager>("Timer", init: t => (t.uniqueID, t.timeText, t.showType, t.actionOver) = (id, Make<Text>("Time"), TimeShowType.JustHoursMinutesSecondes, over));

        [Fact]
        public void TheEventCountdownSurvivesARestartAndTimesOut()
        {
            var timer = EventTimer("event");
            // 3600 - 100 = 3500 seconds, shown as 00:58:20.
            timer.SetMaxTime(3600);
            timer.InitTimeExtend();
            Engine.Run(100f);
            Assert.Equal("00:58:20", timer.timeText.text);
            timer.gameObject.SetActive(false);

            Restart();
            timer = EventTimer("event");
            // The new maximum of 7200 does not restart the countdown. After the restart about 3500
            // seconds remain, so it resumes from what was stored.
            timer.SetMaxTime(7200);
            timer.InitTimeExtend();
            Engine.Step();
            Assert.InRange(TimeSpan.ParseExact(timer.timeText.text, "hh\\:mm\\:ss", CultureInfo.InvariantCulture).TotalSeconds, 3490, 3500);

            // "old" started two hours ago with an hour allowed, so it is already over. With the
            // Hidden action the text hides, and no "old" SaveGame entry exists.
            ClientDataCache.SetLastTimeWithId("old", DateTime.Now.AddHours(-2).ToString("O"));
            var old = EventTimer("old", ActionTimeOver.Hidden);
            old.SetMaxTime(3600);
            old.InitTimeExtend();
            Assert.Equal((false, false), (old.timeText.gameObject.activeSelf, BayatGames.SaveGamePro.SaveGame.Exists("old")));

            var raw = EventTimer("raw");
            var timedOut = 0;
            raw.TimedOut += () => timedOut++;
            // The 2-second timer runs out. Calling InitTimeExtend again restarts it and it runs
            // out again: TimedOut fires twice and the text reads "Event over".
            raw.SetMaxTimeRaw(2);
            raw.InitTimeExtend();
            Engine.Run(2.1f);
            raw.InitTimeExtend();
            Engine.Run(2.1f);
            raw.gameObject.SetActive(false);
            Assert.Equal(("Event over", 2, false), (raw.timeText.text, timedOut, BayatGames.SaveGamePro.SaveGame.Exists("raw")));
        }

        [Fact]
        public void TheCooldownTimerCountsFromItsStoredStartOrToMidnight()
        {
            var timers = TimerCoolDown.Instance;
            // With nothing stored the first call returns zero. Once a start 100 seconds back is
            // stored, about 500 of the 600 seconds remain.
            Assert.Equal(TimeSpan.Zero, timers.CreateTimerFirstOpen("first", 600));
            PlayerPrefs.SetString("first", DateTime.Now.AddSeconds(-100).ToString("O"));
            Assert.InRange(timers.CreateTimerFirstOpen("first", 600).TotalSeconds, 498, 500);

            // With nothing stored, the cooldown runs to midnight and saves its length under
            // "dailyMax".
            Assert.InRange(timers.CreateTimerCoolDown("daily", "dailyMax").TotalSeconds - Helper.CalculateTimeLeftInDay(), -1, 1);
            var dailyMax = PlayerPrefs.GetInt("dailyMax");
            // Saving dailyMax - 5 reads back as that value, less up to one second.
            timers.SaveTime("daily", "dailyMax", TimeSpan.FromSeconds(dailyMax - 5));
            Assert.InRange(timers.CreateTimerCoolDown("daily", "dailyMax").TotalSeconds, dailyMax - 6, dailyMax - 5);
            // A start a day old falls back to counting to midnight.
            PlayerPrefs.SetString("daily", DateTime.Now.AddDays(-1).ToString("O"));
            Assert.InRange(timers.CreateTimerCoolDown("daily", "dailyMax").TotalSeconds - Helper.CalculateTimeLeftInDay(), -1, 1);
            // Saving 60 seconds left out of 600 makes the first-open timer report about 60.
            timers.SaveTime("offer", TimeSpan.FromSeconds(60), 600);
            Assert.InRange(timers.CreateTimerFirstOpen("offer", 600).TotalSeconds, 58, 60);
        }

        [Fact]
        public void HeldScreensFlipAndASceneLoadClearsThem()
        {
            var hold = Make<TimerHoldOnUI>("Hold");
            Engine.Step();
            // Each toggle flips its flag, so toggling the lucky box twice leaves it false.
            hold.ToggleUIUpgrade();
            hold.ToggleUILuckyWheel();
            hold.ToggleLuckyBox();
            hold.ToggleLuckyBox();
            Assert.Equal((true, true, false), (hold.uiUpgradeActive, hold.uiLuckyWheelActive, hold.uiLuckyBoxActive));
            // Loading Level1 clears the upgrade and lucky-wheel flags.
            UnityEngine.SceneManagement.SceneManager.LoadScene("Level1");
            Engine.Step();
            Assert.Equal((false, false), (hold.uiUpgradeActive, hold.uiLuckyWheelActive));
        }

        [Fact]
        public void AnExtendedEnemyShootsAndWheelsAboutThePlayer()
        {
            var scene = new LevelScene();
            // The tagged object at (0, -6) is the player that the enemy turns toward.
            Make<Transform>("Plane", init: p => { p.tag = "Player"; p.position = new Vector3(0, -6, 0); });
            var extend = Make<ExtendAction>("Extended", init: e =>
            {
                var enemy = e.gameObject.AddComponent<BaseEnemy1943>();
                (enemy.currentHP, e.speed, e.isLoopShooting) = (5, 4, false);
                e.gameObject.AddComponent<Rigidbody2D>();
                e.shotController = e.gameObject.AddComponent<UbhShotCtrl>();
                (e.shotController.m_startOnAwake, e.shotController.m_loop) = (false, true);
                e.shotController.m_shotList.Add(new UbhShotCtrl.ShotInfo { m_bulletPrefab = Hidden("Shot"), m_afterDelay = 1 });
            });
            extend.GetComponent<BaseEnemy1943>().M_SplineMove.SetPath(scene.path);
            Engine.Step();
            // Looping is set true above but reads false after the first step.
            Assert.False(extend.shotController.m_loop);
            extend.StartShooting();
            Assert.True(extend.shotController.shooting);
            // After half a second the height is unchanged. The body moves along transform.right at
            // speed 4 and turns at -300. The vectors are compared as printed strings, so
            // differences below the printed precision do not fail.
            extend.EnemyFollowPlayer();
            float y = extend.transform.position.y;
            Engine.Run(0.5f);
            var body = extend.GetComponent<Rigidbody2D>();
            Assert.Equal((y, ((Vector2)(extend.transform.right * 4f)).ToString(), -300f), (extend.transform.position.y, body.velocity.ToString(), body.angularVelocity));
        }
    }
}
