/*
 * Covers the two daily mode popups (assault and intercept), their milestone reward bar, single
 * reward slots, the milestone strip, the scrolling carousel and the endless wave label. The
 * helpers build every UI object in code. Milestones gives the bar three entries, Panel makes a
 * strip with a stars and a gems slot, Mode assembles a popup of four aircraft slots, warnings and
 * a two-strip bar, and MoneyFx creates the pool that reward payouts need. Each test seeds statics
 * on ClientDataCache, OnlineCache and ShowPopUpChoose before opening a popup, then steps the
 * engine and reads back both the widgets and those statics.
 */
using System.Linq;
using Elite.Data;
using PathologicalGames;
using Squadron1943.Network;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ModeTests : GameTest
    {
        /// <summary>The high score is cached in a static; the next test reads its own.</summary>
        public override void Dispose()
        {
            // Writes -1 into the private static through reflection. The second test seeds
            // OnlineCache.EndlessScore with 1500, which would otherwise still be there when a
            // later test builds its popup.
            Set(typeof(OnlineCache), "_endlessScore", -1);
            base.Dispose();
        }

        /// <summary>
        /// Six sprites named Aircraft0 to Aircraft5. Tests compare slot art by these names or by
        /// index, e.g. a random value of 35 shows Art[3] and Art[5] in the last two slots.
        /// </summary>
        static readonly Sprite[] Art = Enumerable.Range(0, 6).Select(i => new Sprite { name = "Aircraft" + i }).ToArray();

        /// <summary>Three entries: milestones {5, 10}, {15, 20}, {25, 30}, paying stars and gems.</summary>
        static ItemModeData Milestones()
        {
            var data = ScriptableObject.CreateInstance<ItemModeData>();
            // For i = 0, 1, 2 this gives starter 0, 10, 20, rewards {100, 2}, {200, 4}, {300, 6}
            // and milestones {5, 10}, {15, 20}, {25, 30}. So entry 0 pays 100 stars and 2 gems,
            // and entry 1's stars slot reads "200".
            data.allData = Enumerable.Range(0, 3).Select(i => new RewardAndMilestone { starter = 10 * i, rewards = new[] { 100 * (i + 1), 2 * (i + 1) }, milestones = new[] { 10 * i + 5, 10 * i + 10 } }).ToArray();
            return data;
        }

        /// <summary>
        /// Tests that make a slot pay out call this first.
        /// </summary>
        static void MoneyFx()
        {
            // The pool name is the one the payout looks up, so it must match exactly.
            Make<SpawnPool>("Money", init: p => p.poolName = "SpawnGemUIAchievement");
            Make<PoolSpawnMoney>("MoneyFx", init: m => m.parrentRootCanvas = new GameObject("Canvas").transform);
        }

        /// <summary>A milestone strip 600 wide with a stars and a gems slot.</summary>
        static UIScrollItemMode Panel(string name, Transform parent, float x) => Make<UIScrollItemMode>(name, parent, p =>
        {
            // Mode places PanelA at x 0 and PanelB at x 700.
            p.transform.localPosition = new Vector3(x, 0, 0);
            // Marker positions are scaled over this 600-unit width; see the 40 and 120 traced in
            // the strip test.
            p.itsParent = Make<RectTransform>("Bar", p.transform, r => r.sizeDelta = new Vector2(600, 20));
            // One inactive fly object with an empty animUI list, shared by both slots of the strip
            // as their animTrans. The slot test later counts children carrying its name.
            var fx = Make<AnimMoneyUICtrl>("Fly", active: false, init: a => (a.target, a.animUI) = (Make<RectTransform>("TargetStar"), new RectTransform[0]));
            // Slot order is fixed: rewards[0] is stars and rewards[1] is gems, which the payout
            // asserts rely on.
            p.rewards = new[] { ExtendConstKey.RewardType.Stars, ExtendConstKey.RewardType.Gems }.Select(type => Make<ItemModeReward>(type.ToString(), p.transform, r =>
            {
                (r.type, r.animTrans, r.dirSpawner) = (type, fx.transform, Make<RectTransform>("From", r.transform));
                // _text and _tick are private, so they are filled through reflection.
                Set(r, "_text", Make<Text>("Value", r.transform));
                Set(r, "_tick", Hidden("Tick", r.transform));
            })).ToArray();
            // Two markers and two labels, one per milestone of a bar entry; the strip test appends
            // a third when it feeds three milestones.
            p.milestoneTrans = new[] { Make<Transform>("Mark0", p.transform), Make<Transform>("Mark1", p.transform) };
            p.milestoneTexts = new[] { Make<Text>("Mile0", p.transform), Make<Text>("Mile1", p.transform) };
        });

        /// <summary>A mode popup's content: the four slots, the warnings and the reward bar over two strips.</summary>
        static UIMode Mode(MenuScene menu, string popup, PlayMode mode) => Make<UIMode>("Mode", menu.P(popup).transform, m =>
        {
            (m.mode, m.aircratfArtWork, m.highestText) = (mode, Art, Make<Text>("Highest", m.transform));
            // Each slot gets art plus played, highlight and lock objects, the last three made with
            // Hidden.
            m.items = Enumerable.Range(0, 4).Select(i => Make<RequiredAircarftItem>("Slot" + i, m.transform, s => (s.image, s.playedMark, s.highlight, s.lockMark) = (Make<Image>("Art", s.transform), Hidden("Played", s.transform), Hidden("Light", s.transform), Hidden("Lock", s.transform)))).ToArray();
            (m.warningPlayed, m.warningRequired, m.reachTheEndObj) = (Hidden("WarnPlayed", m.transform), Hidden("WarnLocked", m.transform), Hidden("End", m.transform));
            // Fetched rather than added, so the bar manager is already on the Mode object when
            // init runs.
            var bar = m.GetComponent<UIScrollRewardModeManager>();
            (bar.theData, bar.interval, bar.movementTime, bar.theProgress) = (Milestones(), 50, 0.3f, Make<Image>("Fill", m.transform));
            (bar.itemA, bar.itemB) = (Panel("PanelA", m.transform, 0), Panel("PanelB", m.transform, 700));
        });

        /// <summary>
        /// One flag per slot, in slot order, telling whether its played mark is active.
        /// </summary>
        static bool[] Played(UIMode mode) => mode.items.Select(i => i.playedMark.activeSelf).ToArray();

        /// <summary>
        /// Chosen values 1101 and 1100 are seeded before the popups open. Assault shows played
        /// flags true, true, false, true for 1101, and the reset must clear them all.
        /// </summary>
        [Fact]
        public void TheDailyResetClearsBothModesAtMidnight()
        {
            (ClientDataCache.AssaultACChosen, ClientDataCache.BossACChosen, ClientDataCache.AssaultRandomAC, ClientDataCache.BossRandomAC) = (1101, 1100, 23, 45);
            (ClientDataCache.AssaultWaveCleared, ClientDataCache.BossDamageDealt) = (3, 500);
            var menu = new MenuScene();
            MoneyFx();
            var (assault, intercept) = (Mode(menu, "ModeAssault", PlayMode.INFINITY), Mode(menu, "ModeIntercept", PlayMode.INTERCEPT));
            // The controller gets both popups and the two countdown labels it writes.
            var controller = Make<ModeController>("Modes", init: c => (c.assaultMode, c.interceptMode, c.timeResetAssualt, c.timeResetBoss) = (assault, intercept, Make<Text>("AssaultReset"), Make<Text>("BossReset")));
            ZUIManager.Instance.OpenPopup("ModeAssault");
            ZUIManager.Instance.OpenPopup("ModeIntercept");
            // One step lets the opened popups fill their slots before the flags are read.
            Engine.Step();
            Assert.Equal(new[] { true, true, false, true }, Played(assault));
            var left = Helper.CalculateTimeLeftInDay();
            // Both the current and the one-second-earlier remainder are accepted, because a second
            // may tick between the label write and this read.
            Assert.Contains(new[] { left, left - 1 }.Select(s => System.TimeSpan.FromSeconds(s)), t => controller.timeResetBoss.text.StartsWith($"Reset in {t.Hours:D2}:{t.Minutes:D2}"));

            // Advances past the end of the day by one second so the daily reset fires.
            Engine.Step(Helper.CalculateTimeLeftInDay() + 1);
            // Chosen aircraft and both progress counters return to zero.
            Assert.Equal((0, 0, 0, 0), (ClientDataCache.AssaultACChosen, ClientDataCache.BossACChosen, ClientDataCache.AssaultWaveCleared, ClientDataCache.BossDamageDealt));
            // Each new random value must have two different digits, a tens digit of at least 2 and
            // a ones digit of at most 5, so both digits index into Art's six sprites.
            Assert.All(new[] { ClientDataCache.AssaultRandomAC, ClientDataCache.BossRandomAC }, ac => Assert.True(ac / 10 != ac % 10 && ac / 10 >= 2 && ac % 10 <= 5, ac.ToString()));
            Assert.All(new[] { assault, intercept }, m => Assert.Equal(new bool[4], Played(m)));
            // Slot 3 shows the sprite picked by the ones digit of the new random value.
            Assert.Equal(Art[ClientDataCache.AssaultRandomAC % 10], assault.items[3].image.sprite);
        }

        /// <summary>
        /// Seeds: chosen 1010, random 35, best score 1500, waves cleared 7 and starter 5.
        /// </summary>
        [Fact]
        public void OpeningAModeShowsTheDaysAircraftThePlayedOnesAndPlaysTheFirstFree()
        {
            (ClientDataCache.AssaultACChosen, ClientDataCache.AssaultRandomAC, OnlineCache.EndlessScore) = (1010, 35, 1500);
            (ClientDataCache.AssaultWaveCleared, ShowPopUpChoose.theStarterWaveCleared) = (7, 5);
            var menu = new MenuScene();
            MoneyFx();
            var assault = Mode(menu, "ModeAssault", PlayMode.INFINITY);
            ZUIManager.Instance.OpenPopup("ModeAssault");
            Engine.Step();
            // 1500 is shown as "1.5K". Slots 0 and 1 show Aircraft0 and Aircraft1, and slots 2 and
            // 3 take the digits 3 and 5 of the random value. Same is needed because tuple equality
            // would compare the arrays by reference.
            Assert.Equal(("Highest: 1.5K", new[] { "Aircraft0", "Aircraft1", "Aircraft3", "Aircraft5" }), (assault.highestText.text, assault.items.Select(i => i.image.sprite.name).ToArray()), new Same());
            // 1010 gives played flags true, false, true, false.
            Assert.Equal(new[] { true, false, true, false }, Played(assault));
            // Only slot 1, the first slot not played, is highlighted.
            Assert.Equal(new[] { false, true, false, false }, assault.items.Select(i => i.highlight.activeSelf));
            // The fill shows the starter 5 over entry 0's range 0–10, i.e. 0.5. Afterwards
            // theStarterWaveCleared reads 7 and isFightEndLess is false.
            Assert.Equal((0.5f, 7, false), (assault.GetComponent<UIScrollRewardModeManager>().theProgress.fillAmount, ShowPopUpChoose.theStarterWaveCleared, ShowPopUpChoose.isFightEndLess));

            // Slot 0 is played, so Play raises the played warning.
            assault.SelectAircraft(0);
            assault.Play();
            Assert.True(assault.warningPlayed.activeSelf);
            // Slot 3 raises the required warning instead.
            assault.SelectAircraft(3);
            assault.Play();
            Assert.True(assault.warningRequired.activeSelf);
            // After F100 is unlocked and the process reset with the chosen value zeroed, slot 2 is
            // played.
            AirCraftHandler.Instance.UnlockAirCraft(AirCraftKind.F100);
            assault.ResetProcess();
            ClientDataCache.AssaultACChosen = 0;
            assault.SelectAircraft(2);
            assault.Play();
            Engine.Step();
            // Play records 1020, chooses F100, sets endless and assault flags, and the Loading
            // scene becomes active.
            Assert.Equal((1020, AirCraftKind.F100, true, true, "Loading"), (ClientDataCache.AssaultACChosen, AirCraftHandler.Instance.GetChoosingAirCraft(), ShowPopUpChoose.isFightEndLess, Helper.isAssaultMode, SceneManager.GetActiveScene().name));
        }

        /// <summary>
        /// Compares the text by value and the arrays element by element.
        /// </summary>
        sealed class Same : System.Collections.Generic.IEqualityComparer<(string, string[])>
        {
            public bool Equals((string, string[]) a, (string, string[]) b) => a.Item1 == b.Item1 && a.Item2.SequenceEqual(b.Item2);
            /// <summary>
            /// Every value hashes alike, so Equals alone decides.
            /// </summary>
            public int GetHashCode((string, string[]) value) => 0;
        }

        /// <summary>
        /// Waves 12 against entries 0 and 1: entry 0's milestones 5 and 10 are passed and the bar
        /// must move on to entry 1.
        /// </summary>
        [Fact]
        public void AfterARunTheRewardBarCountsUpPaysEachMilestoneOnceAndSlidesOn()
        {
            (ClientDataCache.AssaultWaveCleared, ClientDataCache.BossDamageDealt, ShowPopUpChoose.theStarterDamageDealtBoss) = (12, 7, 7);
            var menu = new MenuScene();
            // Set after the menu is built. With it true, opening assault runs the count-up checked
            // below.
            ShowPopUpChoose.isFightEndLess = true;
            MoneyFx();
            var (assault, intercept) = (Mode(menu, "ModeAssault", PlayMode.INFINITY), Mode(menu, "ModeIntercept", PlayMode.INTERCEPT));
            var bar = assault.GetComponent<UIScrollRewardModeManager>();
            int stars = GameUnit.Instance.StarNumber;
            ZUIManager.Instance.OpenPopup("ModeAssault");
            Engine.Step();
            // During the count-up touch is blocked and Esc does not go back.
            Assert.Equal((true, false), (bar.PreventTouch, ZUIManager.Instance.EscIsBack));
            // Closing mid count-up leaves the popup shown.
            assault.OnClose();
            Assert.True(menu.Shown("ModeAssault"));
            // Three seconds covers the 0.3 s moves of the count-up.
            Engine.Run(3f);
            // Entry 0 paid once: 100 stars and 2 gems. Touch and Esc are restored afterwards.
            Assert.Equal((stars + 100, 2, false, true), (GameUnit.Instance.StarNumber, GameUnit.Instance.GemNumber, bar.PreventTouch, ZUIManager.Instance.EscIsBack));
            // itemB has slid to the origin, and the fill is (12 - 10) / (20 - 10) = 0.2 on entry
            // 1.
            Assert.Equal((Vector2.zero, 0.2f), (bar.itemB.ThisTrans.anchoredPosition, bar.theProgress.fillAmount));
            // itemB now shows entry 1's 200 stars, not yet paid.
            Assert.Equal(("200", false), (bar.itemB.rewards[0].GetComponentInChildren<Text>().text, bar.itemB.rewards[0].IsRewarded));
            assault.ResetProcess();
            // After ResetProcess, recomputing the progress gives an empty fill.
            bar.SetProgress();
            Assert.Equal(0f, bar.theProgress.fillAmount);

            ZUIManager.Instance.OpenPopup("ModeIntercept");
            Engine.Step();
            var boss = intercept.GetComponent<UIScrollRewardModeManager>().itemA.rewards;
            // Intercept's first stars slot shows as rewarded, yet the star count is unchanged from
            // the assault payout.
            Assert.Equal((true, false, stars + 100), (boss[0].IsRewarded, boss[1].IsRewarded, GameUnit.Instance.StarNumber));
        }

        [Theory]
        [InlineData(ExtendConstKey.RewardType.Stars)]
        [InlineData(ExtendConstKey.RewardType.Gems)]
        [InlineData(ExtendConstKey.RewardType.NormalBox)]
        [InlineData(ExtendConstKey.RewardType.EpicBox)]
        [InlineData(ExtendConstKey.RewardType.SpinTicket)]
        [InlineData(ExtendConstKey.RewardType.Modules)]
        public void ARewardSlotPaysItsKindOnceAndTicks(ExtendConstKey.RewardType type)
        {
            MoneyFx();
            // Takes the stars slot of a free-standing strip and retypes it to the case's kind.
            var slot = Panel("Panel", null, 0).rewards[0];
            slot.type = type;
            var unit = GameUnit.Instance;
            // Indexing by (int)type requires the six kinds to be 0–5 in this order.
            int Balance() => new[] { unit.StarNumber, unit.GemNumber, unit.NormalBoxTicketNumber, unit.EpicBoxTicketNumber, unit.SpinTicketNumber, unit.ModuleNumber }[(int)type];
            int before = Balance();
            slot.SetContent(3);
            // Triggering twice must still pay 3 only once.
            slot.TriggerReward();
            slot.TriggerReward();
            Assert.Equal((before + 3, true, "3"), (Balance(), slot.IsRewarded, slot.GetComponentInChildren<Text>().text));
            slot.SetContent(4);
            // New content followed by SetRewarded pays nothing; the slot stays rewarded.
            slot.SetRewarded();
            slot.TestAnim();
            // TestAnim leaves two children named after the fly object under the slot.
            Assert.Equal((before + 3, true, 2), (Balance(), slot.IsRewarded, slot.transform.Cast<Transform>().Count(t => t.name == "Fly")));
        }

        [Fact]
        public void TheMilestoneStripPlacesItsMarkersAndSlides()
        {
            MoneyFx();
            var strip = Panel("Strip", null, 0);
            // A third slot, marker and label are appended so three milestones fit.
            strip.rewards = strip.rewards.Append(Make<ItemModeReward>("Third", strip.transform, r => { Set(r, "_text", Make<Text>("V", r.transform)); Set(r, "_tick", Hidden("T", r.transform)); })).ToArray();
            strip.milestoneTrans = strip.milestoneTrans.Append(Make<Transform>("Mark2", strip.transform)).ToArray();
            strip.milestoneTexts = strip.milestoneTexts.Append(Make<Text>("Mile2", strip.transform)).ToArray();
            // Arguments are rewards {1, 2, 3}, milestones {100, 300, 1500} and start 0.
            strip.SetContent(new[] { 1, 2, 3 }, new[] { 100, 300, 1500 }, 0);
            // Markers sit at 600 × 100 / 1500 = 40 and 600 × 300 / 1500 = 120. Rounding to three
            // places absorbs float error.
            Assert.Equal((100, 1500, 40f, 120f, "1.5K"), (strip.MinMilestone, strip.MaxMilestone, (float)System.Math.Round(strip.milestoneTrans[0].localPosition.x, 3), (float)System.Math.Round(strip.milestoneTrans[1].localPosition.x, 3), strip.milestoneTexts[2].text));
            // Two milestones against one reward; MinMilestone still reads 100 afterwards.
            strip.SetContent(new[] { 1 }, new[] { 5, 6 }, 0);
            Assert.Equal(100, strip.MinMilestone);

            // YAxis moves only y, so the target (50, 80) ends at (0, 80). 0.35 s outlasts the 0.3
            // s move, and the callback runs.
            strip.SetUpMovement(ScrollType.YAxis, 0.3f, DG.Tweening.Ease.Linear);
            bool done = false;
            strip.Move(new Vector2(50, 80), () => done = true);
            Engine.Run(0.35f);
            Assert.Equal((new Vector3(0, 80, 0), true), (strip.transform.localPosition, done));
            // PointAxis moves both axes.
            strip.SetUpMovement(ScrollType.PointAxis, 0.3f, DG.Tweening.Ease.Linear);
            strip.Move(new Vector2(50, 10), null);
            Engine.Run(0.35f);
            Assert.Equal(new Vector3(50, 10, 0), strip.transform.localPosition);
        }

        [Fact]
        public void TheCarouselCyclesItsEntriesAndActsOnTheShownOne()
        {
            var data = ScriptableObject.CreateInstance<UIScrollData>();
            // The second entry takes its title from the localized term, shown as "Elite aircraft".
            data.data = new[] { new ScrollData { content = "first" }, new ScrollData { useTermLocalize = true, termID = "elite_aircraft" }, new ScrollData { content = "third" } };
            UIScrollItem Card(string name, float x) => Make<UIScrollItem>(name, init: c => { c.gameObject.AddComponent<Image>(); c.title = Make<Text>("Title", c.transform); c.transform.localPosition = new Vector3(x, 0, 0); });
            var fired = new System.Collections.Generic.List<int>();
            var carousel = Make<UIScrollManager>("Carousel", init: s =>
            {
                (s.theData, s.itemA, s.itemB, s.freezingTime, s.movementTime) = (data, Card("A", 0), Card("B", 500), 1, 0.3f);
                // Each event records its own index, so the test can tell which entry acted.
                s.allEvent = Enumerable.Range(0, 3).Select(i => { var e = new UnityEvent(); e.AddListener(() => fired.Add(i)); return e; }).ToArray();
            });
            Engine.Step();
            Assert.Equal("first", carousel.itemA.title.text);
            // 1.4 s covers the 1 s freeze plus the 0.3 s move. The cards have swapped: itemB shows
            // entry 1 at the origin and itemA waits at x 500.
            Engine.Run(1.4f);
            Assert.Equal(("Elite aircraft", Vector3.zero, new Vector3(500, 0, 0)), (carousel.itemB.title.text, carousel.itemB.transform.localPosition, carousel.itemA.transform.localPosition));
            // Acting fires only the event of the shown entry, index 1.
            carousel.TakeAction();
            Assert.Equal(new[] { 1 }, fired);

            // Built inactive so entry 0 is skipped before the first enable; its first card shows
            // entry 1.
            var skipping = Make<UIScrollManager>("Skipping", active: false, init: s => (s.theData, s.itemA, s.itemB, s.freezingTime, s.movementTime) = (data, Card("C", 0), Card("D", 500), 1, 0.3f));
            skipping.IgnoreItemAtIndex(0);
            skipping.gameObject.SetActive(true);
            Engine.Step();
            Assert.Equal("Elite aircraft", skipping.itemA.title.text);
        }

        [Fact]
        public void TheEndlessWaveLabelCountsTheWaves()
        {
            new LevelScene();
            // A starter of 4 makes the label start at "Wave 5".
            ShowPopUpChoose.theStarterWaveCleared = 4;
            var view = Make<AssaultWaveView>("Waves", init: w => (w.waveNumberText, w.effectWave) = (Make<Text>("Wave"), Make<ParticleSystem>("WaveFx", active: false)));
            Engine.Step();
            // One wave effect is spawned from ExplosionPool on start.
            Assert.Equal(("Wave 5", 5, 0, 1), (view.waveNumberText.text, EndEndLess.currentWave, EndEndLess.waveCleared, LevelScene.Spawned("ExplosionPool", "WaveFx").Count()));
            // Each new wave raises both the current wave and the cleared count by one.
            AssaultWaveView.OnNewWave();
            AssaultWaveView.OnNewWave();
            Assert.Equal(("Wave 7", 7, 2), (view.waveNumberText.text, EndEndLess.currentWave, EndEndLess.waveCleared));
        }
    }
}
