/*
 * Tests for the menu's reward features: the daily reset, online-time rewards, the Supplies screen
 * with its Free Gift tab and box cards, the star chest, and the money icons that fly to their
 * counters. Supplies builds the Supplies screen on a MenuScene by hand, wiring a ticket pool, the
 * gift tab, the box opener, the badge notifier and two box cards. RewardTests drives these through
 * button handlers, ad callbacks and engine steps. It checks the wallet (GameUnit.Instance),
 * ClientDataCache values and what text and objects show, and the tests that call Restart check
 * what survives it.
 */
using System;
using System.Globalization;
using System.Linq;
using Elite.Data;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.GameTest;

namespace Game.Tests
{
    /// <summary>The Supplies screen on the menu scene: the screen and its two tabs, the Free Gift tab, a card of each box, the box opener, the ticket and money pools and the badges.</summary>
    public class Supplies
    {
        /// <summary>
        /// Supplies the ZUI and the popups that AddPopup registers, so Shown can be checked by
        /// name.
        /// </summary>
        public readonly MenuScene menu = new MenuScene();
        public readonly UISupplies screen;
        public readonly FreeGiftTab gifts;
        public readonly ChestInfo normal, epic;
        public readonly NotificationUIAuto badges;
        public readonly GameObject suppliesTab, freeGiftTab;

        /// <summary>
        /// Sets the static tab flag before anything is built. The flag also chooses which tab
        /// parents the box cards and which tab is turned on at the end.
        /// </summary>
        public Supplies(bool freeGiftTabShown = true)
        {
            UISupplies.InFreeGiftTab = freeGiftTabShown;
            // PoolManager finds pools by poolName, so these names must match the lookups
            // elsewhere, such as the gem animation test.
            foreach (string pool in new[] { "PoolTicketUI", "SpawnGemUIAchievement" }) GameTest.Make<SpawnPool>(pool, init: p => p.poolName = pool);
            GameTest.Make<PoolTicketUI>("Tickets", init: t =>
            {
                // Tickets start hidden; buying a wheel ticket shows one and later hides it again.
                RectTransform Ticket(string name) => GameTest.Make<RectTransform>(name, active: false);
                (t.transformTicketNormalBox, t.transformTicketEpicBox, t.transformTicketLuckyWheel) = (Ticket("NormalTicket"), Ticket("EpicTicket"), Ticket("WheelTicket"));
                (t.parentNormalBox, t.parentEpicBox, t.parentLuckyWheel) = (t.transform, t.transform, t.transform);
            });
            (suppliesTab, freeGiftTab) = (Hidden("SuppliesTab"), Hidden("FreeGiftTab"));
            gifts = GameTest.Make<FreeGiftTab>("FreeGift", freeGiftTab.transform, g =>
            {
                Text T(string name) => GameTest.Make<Text>(name, g.transform);
                Button B(string name) => GameTest.Make<Button>(name, g.transform);
                (g.upToGold, g.upToGem, g.textNormalBoxAds, g.textEpicBoxAds, g.textButtonGemGoldAds, g.textButtonNormalBoxAds, g.textButtonEpicBoxAds, g.textGemReward, g.textGoldReward) =
                    (T("UpToGold"), T("UpToGem"), T("NormalSeen"), T("EpicSeen"), T("GemGoldAds"), T("NormalAds"), T("EpicAds"), T("GemReward"), T("GoldReward"));
                (g.buttonWatchAdsGemGold, g.buttonWatchAdsNormalBox, g.buttonWatchAdsEpicBox, g.buttonClaimNormalBox, g.buttonClaimEpicBox) = (B("WatchGemGold"), B("WatchNormal"), B("WatchEpic"), B("ClaimNormal"), B("ClaimEpic"));
                (g.skeBoxNormal, g.skeEpicNormal) = (GameTest.Make<SkeletonGraphic>("NormalSpine", g.transform), GameTest.Make<SkeletonGraphic>("EpicSpine", g.transform));
                (g.effectLuckyNornal, g.effectLuckyEpic) = (GameTest.Make<ParticleSystem>("NormalFx", g.transform), GameTest.Make<ParticleSystem>("EpicFx", g.transform));
                (g.lockNavigationObj, g.panelNormalBox, g.panelEpicBox) = (Hidden("Lock", g.transform), Hidden("NormalPanel", g.transform), Hidden("EpicPanel", g.transform));
                (g.panelRewardLuckyBox, g.panelRewardGemGold) = (menu.AddPopup("LuckyBoxReward"), menu.AddPopup("GemGoldReward"));
                (g.progressNormal, g.progressEpic) = (GameTest.Make<Image>("NormalFill", g.transform), GameTest.Make<Image>("EpicFill", g.transform));
            });
            // The box opener shares the gift tab's reward popup, so a box opened from either place
            // shows the same popup.
            GameTest.Make<TimerLuckyBoxInterface>("Boxes", init: b => (b.freeGiftTab, b.panelRewardLuckyBox) = (gifts, gifts.panelRewardLuckyBox));
            // The advanced menu stays inactive and has one tab whose private price and level
            // fields are set through Set.
            var advanced = GameTest.Make<MenuAdvancedUpgrade>("Advanced", active: false, init: a => a.listAdvancedTab = new[] { GameTest.Make<AdvancedUpgradeUITab>("Focus", a.transform, t => { GameTest.Set(t, "modulePrice", 100); GameTest.Set(t, "levelCount", 30); }) });
            badges = GameTest.Make<NotificationUIAuto>("Badges", init: n =>
            {
                (n.objNotifyUISupply, n.objNotifyUISupply_FreeGiftTab, n.objNotifyUISupply_SuppliesTab, n.objNotifyNormalBoxButton, n.objNotifyEpicBoxButton, n.objNotifySpinTicket) = (Hidden("Supply"), Hidden("FreeGiftBadge"), Hidden("SuppliesBadge"), Hidden("NormalBadge"), Hidden("EpicBadge"), Hidden("SpinBadge"));
                (n.objNotifyQuest, n.objNotifyTabQuest, n.objNotifyTabAchievement, n.objNotifyAdvanced, n.objNotifyAssaultButton, n.objNotifyInterceptButton) = (Hidden("Quest"), Hidden("QuestTab"), Hidden("AchievementTab"), Hidden("AdvancedBadge"), Hidden("Assault"), Hidden("Intercept"));
                (n.menuAdvancedUpgrade, n.freeGiftTab) = (advanced, gifts);
            });
            // Returns the parent of a "Price" text, so GetComponentInChildren<Text> on a buy
            // button reads its price.
            GameObject Priced(string name) => GameTest.Make<Text>("Price", new GameObject(name).transform).transform.parent.gameObject;
            screen = GameTest.Make<UISupplies>("Supplies", init: s =>
            {
                (s.lightButtonSupplies, s.lightButtonFreeGift, s.suppliesTab, s.freeGiftTab) = (Hidden("SuppliesLight"), Hidden("FreeGiftLight"), suppliesTab, freeGiftTab);
                (s.buttonBuyNormalBoxByGem, s.buttonBuyEpicBoxByGem, s.buttonBuyTicket) = (Priced("BuyNormal"), Priced("BuyEpic"), Priced("BuyTicket"));
                (s.countTicketLuckyWheel, s.textPriceTicket, s.effectTicket) = (GameTest.Make<Text>("Tickets"), GameTest.Make<Text>("TicketPrice"), GameTest.Make<Animator>("TicketFx"));
                (s.panelLuckyWheel, s.panelNotEnoughGold, s.menuShop) = (menu.AddPopup("LuckyWheel"), menu.AddPopup("NotEnoughGold"), menu.zui.GetComponentsInChildren<Menu>(true).First(m => m.name == "MenuShop"));
            });
            // Each card sits under the tab that will be shown, so its enable logic runs when that
            // tab is activated.
            ChestInfo Card(BoxType type) => GameTest.Make<ChestInfo>(type.ToString(), (freeGiftTabShown ? freeGiftTab : suppliesTab).transform, c =>
            {
                Text T(string name) => GameTest.Make<Text>(name, c.transform);
                (c.type, c.title, c.item1Range, c.item2Range, c.item3Range, c.item4Range, c.progressContent, c.numberBoxLeft) = (type, T("Title"), T("Range1"), T("Range2"), T("Range3"), T("Range4"), T("Progress"), T("Left"));
                (c.progress, c.buttonOpenChest, c.buttonPriceChest) = (GameTest.Make<Image>("Fill", c.transform), GameTest.Make<Button>("Open", c.transform), GameTest.Make<Button>("Price", c.transform));
                // The price button's text child is where the card writes the gem price.
                GameTest.Make<Text>("PriceText", c.buttonPriceChest.transform);
            });
            (normal, epic) = (Card(BoxType.NormalBox), Card(BoxType.EpicBox));
            (freeGiftTabShown ? freeGiftTab : suppliesTab).SetActive(true);
        }
    }

    public class RewardTests : GameTest
    {
        /// <summary>
        /// Gold is counted in StarNumber; tests start from 1000 gold and 0 gems.
        /// </summary>
        static GameUnit Wallet => GameUnit.Instance;

        [Fact]
        public void ANewDayResetsTheBossAndAssaultChoicesAndTheFirstRunStoresToday()
        {
            ClientDataCache.BossACChosen = 1100;
            Make<OnlineReWardControl>("Online");
            Engine.Step();
            // On a first run without a stored date, the boss choice is kept and today is stored.
            Assert.Equal((1100, DateTime.Now.ToLongDateString()), (ClientDataCache.BossACChosen, ClientDataCache.LastDateTimeInGame));

            Restart();
            // A stored date of yesterday marks a new day on the next start.
            ClientDataCache.LastDateTimeInGame = DateTime.Now.AddDays(-1).ToLongDateString();
            (ClientDataCache.BossDamageDealt, ClientDataCache.AssaultACChosen, ClientDataCache.AssaultWaveCleared) = (900, 1100, 4);
            ShowPopUpChoose.theStarterDamageDealtBoss = 900;
            var control = Make<OnlineReWardControl>("Online");
            Engine.Step();
            // A new day zeroes the boss and assault choices, the damage dealt, the waves cleared
            // and the starter damage.
            Assert.Equal((true, 0, 0, 0, 0, 0), (control.isNewDay, ClientDataCache.BossACChosen, ClientDataCache.BossDamageDealt, ClientDataCache.AssaultACChosen, ClientDataCache.AssaultWaveCleared, ShowPopUpChoose.theStarterDamageDealtBoss));
            // The new random values are two digits, each from 2 to 5 and different from each
            // other: 35 passes, while 33 and 16 fail.
            Assert.All(new[] { ClientDataCache.BossRandomAC, ClientDataCache.AssaultRandomAC }, ac => Assert.True(ac / 10 != ac % 10 && ac / 10 >= 2 && ac / 10 <= 5 && ac % 10 >= 2 && ac % 10 <= 5, ac.ToString()));
            Assert.Equal(DateTime.Now.ToLongDateString(), ClientDataCache.LastDateTimeInGame);
        }

        static OnlineReward OnlineRewards() => Make<OnlineReward>("Rewards", init: r =>
        {
            (r.textTimeReward, r.notifine, r.PopUp) = (Make<Text>("Clock"), Make<Image>("Badge", active: false), new GameObject("Popup"));
            // All four claim buttons start disabled; the reward enables each one once its time is
            // reached.
            r.buttonClaim = Enumerable.Range(0, 4).Select(i => Make<Button>("Claim" + i, init: b => b.interactable = false)).ToArray();
            Set(r, "isClaimed", new bool[4]);
            // Thresholds of 1 to 4 seconds: after 2.5 seconds online, the first two buttons are
            // enabled and the clock reads "00:00:02".
            Set(r, "timeToReward", new[] { 1, 2, 3, 4 });
            Set(r, "textDoneClaim", Enumerable.Range(0, 4).Select(i => Make<Text>("Done" + i)).ToArray());
        });

        [Fact]
        public void OnlineRewardsOpenWithTheTimeOnlineAndStayClaimed()
        {
            Make<OnlineReWardControl>("Online");
            var rewards = OnlineRewards();
            Engine.Run(2.5f);
            Assert.Equal((new[] { true, true, false, false }, true, "00:00:02"), (rewards.buttonClaim.Select(b => b.interactable).ToArray(), rewards.notifine.gameObject.activeSelf, rewards.textTimeReward.text), new TupleComparer());
            rewards.Claim(0);
            rewards.Claim(1);
            var done = (Text[])Get(rewards, "textDoneClaim");
            // Two claims bring gold from 1000 to 2500 and hide the badge; each claim is stored in
            // PlayerPrefs under a key with its index.
            Assert.Equal((2500, "Done", false, 1), (Wallet.StarNumber, done[1].text, rewards.notifine.gameObject.activeSelf, PlayerPrefs.GetInt("IsCalaimed.1.OnlineReward")));
            rewards.Claim(3);
            // Claim is called directly, so index 3 pays out even though its button was never
            // enabled.
            Assert.Equal(2, Wallet.NormalBoxTicketNumber);

            Restart();
            Make<OnlineReWardControl>("Online");
            rewards = OnlineRewards();
            Engine.Run(4.5f);
            // After Restart the stored claims show "Done" again and stay disabled, while the
            // unclaimed index 2 enables once its time passes.
            Assert.Equal(new[] { "Done", "Done", "", "Done" }, ((Text[])Get(rewards, "textDoneClaim")).Select(t => t.text));
            Assert.Equal(new[] { false, false, true, false }, rewards.buttonClaim.Select(b => b.interactable));
            Assert.Equal(2500, Wallet.StarNumber);
        }

        /// <summary>
        /// Tuple equality would compare the bool array by reference, so this comparer compares its
        /// elements.
        /// </summary>
        sealed class TupleComparer : System.Collections.Generic.IEqualityComparer<(bool[], bool, string)>
        {
            public bool Equals((bool[], bool, string) a, (bool[], bool, string) b) => a.Item1.SequenceEqual(b.Item1) && a.Item2 == b.Item2 && a.Item3 == b.Item3;
            /// <summary>
            /// A constant hash makes every comparison fall through to Equals.
            /// </summary>
            public int GetHashCode((bool[], bool, string) value) => 0;
        }

        [Fact]
        public void TheSuppliesScreenPricesTabsAndSellsWheelTickets()
        {
            var supplies = new Supplies();
            var screen = supplies.screen;
            Wallet.SetGoldAfter(0);
            Engine.Step();
            // With 0 gold, the ticket costs 1000, the boxes cost 50 and 150 gems, and the ticket
            // count reads x0.
            Assert.Equal(("1000", "50", "150", "x0"), (screen.textPriceTicket.text, screen.buttonBuyNormalBoxByGem.GetComponentInChildren<Text>().text, screen.buttonBuyEpicBoxByGem.GetComponentInChildren<Text>().text, screen.countTicketLuckyWheel.text));
            screen.OnClickTabSupplies();
            Assert.Equal((false, true, false), (UISupplies.InFreeGiftTab, supplies.suppliesTab.activeSelf, supplies.freeGiftTab.activeSelf));
            screen.OnClickOpenLuckyWheel();
            Assert.True(supplies.menu.Shown("LuckyWheel"));
            screen.OnClickTabFreeGift();
            // Switching to the Free Gift tab also closes the lucky wheel popup.
            Assert.Equal((true, false, true), (UISupplies.InFreeGiftTab, supplies.menu.Shown("LuckyWheel"), supplies.freeGiftTab.activeSelf));

            screen.OnClickBuyLuckyWheelTicket();
            // Without enough gold the purchase opens the NotEnoughGold popup instead.
            Assert.True(supplies.menu.Shown("NotEnoughGold"));
            Wallet.AddStar(1500);
            screen.OnClickBuyLuckyWheelTicket();
            var ticket = PoolTicketUI.Instance.transform.Cast<Transform>().Single(t => t.name == "WheelTicket");
            // 1500 gold minus the 1000 price leaves 500; the ticket count goes up, and a flying
            // ticket appears.
            Assert.Equal((500, 1, "x1", true), (Wallet.StarNumber, Wallet.SpinTicketNumber, screen.countTicketLuckyWheel.text, ticket.gameObject.activeSelf));
            Engine.Run(1.15f);
            // The flying ticket goes back to hidden after about a second.
            Assert.False(ticket.gameObject.activeSelf);

            ZUIManager.Instance.EscIsBack = false;
            screen.SetZUIEscTrue();
            screen.ChangePreviousShopMenu();
            // Leaving for the shop restores the back-on-Esc setting, closes NotEnoughGold and
            // forces the shop to go back.
            Assert.Equal((true, false, 1, true), (ZUIManager.Instance.EscIsBack, supplies.menu.Shown("NotEnoughGold"), NavManager.previousNavItem, ZUIManager.Instance.ForceToBack));
            // The shop's PreviousMenu is set to the menu active at that moment.
            Assert.Same(ZUIManager.Instance.CurActiveMenu, screen.menuShop.PreviousMenu);
        }

        [Fact]
        public void FreeGiftCountsRefillOnANewDayAndAtMidnight()
        {
            // A watch time from yesterday makes the first frame refill the ad counts.
            ClientDataCache.FreeGift_WatchAds_Time = DateTime.Now.AddDays(-1).ToString("yyyy/MM/dd HH:mm:ss");
            ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen = 1;
            var gifts = new Supplies().gifts;
            Engine.Step();
            // Counts refill to 5, 5 and 3, and the stored watch time moves to today.
            Assert.Equal((5, 5, 3, DateTime.Now.Date), (ClientDataCache.FreeGift_Reward_Ads_Count_GemGold_Left, ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Left, ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Left, DateTime.ParseExact(ClientDataCache.FreeGift_WatchAds_Time, "yyyy/MM/dd HH:mm:ss", null).Date));
            // The normal box seen count survives the refill: "1 / 3" with the claim button hidden.
            Assert.Equal(("5 left", "1 / 3", "0 / 5", false, "Up to 1000"), (gifts.textButtonNormalBoxAds.text, gifts.textNormalBoxAds.text, gifts.textEpicBoxAds.text, gifts.buttonClaimNormalBox.gameObject.activeSelf, gifts.upToGold.text));
            Assert.Equal(1f / 3, gifts.progressNormal.fillAmount, 3);

            // Three epic ad completions use up all three epic views.
            for (int i = 0; i < 3; i++) gifts.RewardedCompleteEventEpicBox();
            var culture = CultureInfo.CurrentCulture;
            // th-TH uses the Thai Buddhist calendar by default, so this checks that the countdown
            // does not depend on the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            gifts.gameObject.SetActive(false);
            gifts.gameObject.SetActive(true);
            Engine.Step();
            var left = Helper.CalculateTimeLeftInDay();
            // The button shows the hours and minutes left today. A second may pass between reading
            // and checking, so both values are accepted.
            Assert.Contains(gifts.textButtonEpicBoxAds.text.Substring(0, 5), new[] { left, left - 1 }.Select(s => TimeSpan.FromSeconds(s)).Select(t => $"{(int)t.TotalHours:D2}:{t.Minutes:D2}"));
            Assert.False(gifts.buttonWatchAdsEpicBox.interactable);
            // Stepping just past midnight and one more frame refills the epic count to 3 and
            // enables its button again.
            Engine.Step(Helper.CalculateTimeLeftInDay() + 1);
            Engine.Step();
            Assert.Equal((3, true, "3 left"), (ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Left, gifts.buttonWatchAdsEpicBox.interactable, gifts.textButtonEpicBoxAds.text));
            CultureInfo.CurrentCulture = culture;
        }

        [Fact]
        public void AdButtonsPayNothingWithoutAnAdAndTheNetworksCallbackPays()
        {
            var supplies = new Supplies();
            var gifts = supplies.gifts;
            Engine.Step();
            gifts.OnClickWatchAdsGemGold();
            gifts.OnClickWatchAdsNormalBox();
            gifts.OnClickWatchAdsEpicBox();
            // With no ad available, the watch buttons change no counts and pay nothing.
            Assert.Equal((5, 0, 0, 1000), (ClientDataCache.FreeGift_Reward_Ads_Count_GemGold_Left, ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen, Wallet.GemNumber, Wallet.StarNumber));

            gifts.RewardedCompleteEventGemGold();
            Assert.Equal((4, true), (ClientDataCache.FreeGift_Reward_Ads_Count_GemGold_Left, supplies.menu.Shown("GemGoldReward")));
            Assert.InRange(Wallet.GemNumber, 1, 10);
            // The ad callback pays 1 to 10 gems and 100 to 1000 gold on top of the starting 1000.
            Assert.InRange(Wallet.StarNumber, 1100, 2000);
            // The reward popup shows the gold gained, not the total.
            Assert.Equal((Wallet.GemNumber.ToString(), (Wallet.StarNumber - 1000).ToString()), (gifts.textGemReward.text, gifts.textGoldReward.text));
            for (int i = 0; i < 3; i++) gifts.RewardedCompleteEventNormalBox();
            // Three normal box views leave 5 - 3 = 2, fill the bar and show the claim button.
            Assert.Equal((2, 3, "3 / 3", true, 1f), (ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Left, ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen, gifts.textNormalBoxAds.text, gifts.buttonClaimNormalBox.gameObject.activeSelf, gifts.progressNormal.fillAmount));
        }

        [Fact]
        public void AFreeBoxOpensOnceSeenEnoughThenTheOtherBoxTakesItsPlace()
        {
            ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen = 3;
            var supplies = new Supplies();
            Engine.Step();
            var gifts = supplies.gifts;
            // Three seen ads reach the goal, so the card shows the open button and "(3/3)".
            Assert.Equal((true, "(3/3)"), (supplies.normal.buttonOpenChest.gameObject.activeSelf, supplies.normal.progressContent.text));
            supplies.normal.OnClickOpenBoxChestInfo();
            // Opening locks navigation and resets the seen count right away, but the reward popup
            // waits.
            Assert.Equal((true, 0, "(0/3)", false), (gifts.lockNavigationObj.activeSelf, ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen, supplies.normal.progressContent.text, supplies.menu.Shown("LuckyBoxReward")));
            // The free normal box pays 500 to 1000 gold on top of the starting 1000.
            Assert.InRange(Wallet.StarNumber, 1500, 2000);
            Engine.Run(1.15f);
            Assert.True(supplies.menu.Shown("LuckyBoxReward"));
            gifts.ResetAnimation();
            // Resetting the animation unlocks navigation and switches the free box to type 1, so
            // the epic panel takes the normal panel's place.
            Assert.Equal((false, 1, true, false), (gifts.lockNavigationObj.activeSelf, ClientDataCache.FreeGift_Box_Type, gifts.panelEpicBox.activeSelf, gifts.panelNormalBox.activeSelf));
        }

        [Fact]
        public void BoxCardsOutsideTheFreeGiftTabShowRangesAndOpenWithATicketOrGems()
        {
            var supplies = new Supplies(freeGiftTabShown: false);
            Engine.Step();
            var epic = supplies.epic;
            // Outside the gift tab, the epic card shows item ranges and a gem price of 150, with
            // no open button while no ticket is held.
            Assert.Equal(("Elite aircraft", "x0", "2 - 5", false, true, "150"), (epic.title.text, epic.numberBoxLeft.text, epic.item4Range.text, epic.buttonOpenChest.gameObject.activeSelf, epic.buttonPriceChest.gameObject.activeSelf, epic.buttonPriceChest.GetComponentInChildren<Text>().text));
            Assert.Equal(("Elite wingman", "1 - 3"), (supplies.normal.title.text, supplies.normal.item1Range.text));

            epic.OnClickBuyBoxChestInfo();
            // With 0 gems the purchase does nothing.
            Assert.Equal((0, 1000), (Wallet.EpicBoxTicketNumber, Wallet.StarNumber));
            Wallet.AddGem(200);
            Wallet.AddNormalBox(1);
            // The card's box count follows the wallet at once.
            Assert.Equal("x1", supplies.normal.numberBoxLeft.text);
            epic.OnClickBuyBoxChestInfo();
            Assert.Equal((0, 1, true), (Wallet.EpicBoxTicketNumber, LuckyBoxRewardUI.keyOpenLuckyBox, supplies.menu.Shown("LuckyBoxReward")));
            // 200 - 150 leaves 50 gems, and the epic box adds 10 to 30 more.
            Assert.InRange(Wallet.GemNumber, 50 + 10, 50 + 30);
            Assert.InRange(Wallet.StarNumber, 3000, 6000);
            supplies.normal.OnClickOpenBoxChestInfo();
            // The normal card opens with its ticket, uses it, and sets the open key to 0 for a
            // normal box.
            Assert.Equal((0, 0), (Wallet.NormalBoxTicketNumber, LuckyBoxRewardUI.keyOpenLuckyBox));
        }

        [Fact]
        public void TheStarChestShowsTheNextRowAndPaysIt()
        {
            var menu = new MenuScene();
            var chest = Make<ChestReward>("Chest", menu.AddPopup("Chest").transform, c => (c.numberStar, c.numberGem, c.numberModule) = (Make<Text>("Stars"), Make<Text>("Gems"), Make<Text>("Modules")));
            ZUIManager.Instance.OpenPopup("Chest");
            // Opening the popup shows the next row, 1000 gold, 5 gems and 1 module, and stores the
            // chest index as 1.
            Assert.Equal(("1000", "5", "1", 1), (chest.numberStar.text, chest.numberGem.text, chest.numberModule.text, AntiCheat.GetInt("ChestIndexKey")));
            chest.Claim();
            // Claiming pays that row, so gold goes from 1000 to 2000, and the popup closes.
            Assert.Equal((2000, 5, 1, false), (Wallet.StarNumber, Wallet.GemNumber, Wallet.ModuleNumber, menu.Shown("Chest")));
            ZUIManager.Instance.OpenPopup("Chest");
            // The next opening shows the following row's gold.
            Assert.Equal("2000", chest.numberStar.text);
        }

        [Fact]
        public void MoneyIconsFlyToTheirCounterAndGoBack()
        {
            Make<SpawnPool>("SpawnGemUIAchievement", init: p => p.poolName = "SpawnGemUIAchievement");
            var money = Make<PoolSpawnMoney>("Money", init: m => (m.parrentRootCanvas, m.starTransformUI, m.gemTransformUI, m.dogtagTransformUI) = (new GameObject("Canvas").transform, new GameObject("StarCounter").transform, new GameObject("GemCounter").transform, new GameObject("DogCounter").transform));
            var target = Make<RectTransform>("TargetGem", init: t => t.anchoredPosition = new Vector2(300, 500));
            var prefab = Make<AnimMoneyUICtrl>("Gems", active: false, init: a => (a.target, a.usePool, a.animUI) = (target, true, Enumerable.Range(0, 3).Select(i => Make<RectTransform>("Icon" + i, a.transform, active: false)).ToArray()));
            // Spawned through the pool, so when finished the animation returns to it and goes
            // inactive.
            var anim = PoolManager.Pools["SpawnGemUIAchievement"].Spawn(prefab.transform).GetComponent<AnimMoneyUICtrl>();
            anim.RunAnim();
            Engine.Run(0.05f);
            // Icons appear one at a time: after 0.05 seconds only the first is shown.
            Assert.Equal(new[] { true, false, false }, anim.animUI.Select(i => i.gameObject.activeSelf));
            Engine.Run(0.2f);
            // By 0.25 seconds every icon is shown.
            Assert.All(anim.animUI, i => Assert.True(i.gameObject.activeSelf));
            Engine.Run(0.6f);
            // By 0.85 seconds the icons are moved under the root canvas to fly toward their
            // target.
            Assert.Same(money.parrentRootCanvas, anim.animUI[0].parent);
            Engine.Run(1.3f);
            // By 2.15 seconds every icon is hidden and back under the animation, and the animation
            // itself is inactive.
            Assert.All(anim.animUI, i => Assert.Equal((false, anim.transform), (i.gameObject.activeSelf, i.parent)));
            Assert.False(anim.gameObject.activeSelf);

            var still = Make<AnimMoneyUICtrl>("Stars", init: a => (a.target, a.animUI) = (Make<RectTransform>("TargetStar"), new[] { Make<RectTransform>("A", a.transform, active: false), Make<RectTransform>("B", a.transform, active: false) }));
            // RunDifferAnim shows every icon at once, without a pool.
            still.RunDifferAnim();
            Assert.All(still.animUI, i => Assert.True(i.gameObject.activeSelf));
            Engine.Run(2f);
            // After 2 seconds the star counter's scale is back to one and the icons are hidden.
            Assert.Equal((Vector3.one, false), (money.starTransformUI.localScale, still.animUI[1].gameObject.activeSelf));
        }
    }
}
