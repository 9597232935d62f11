/*
 * Tests the in-game shop: offer cards and their buttons, sale timers, the gem sale, the aircraft
 * store book, the starter pack, the event shop with its reward bar, the legacy shop panel, and
 * start-up services. Helpers build objects with Make and fill in the fields each component reads.
 * Engine.Step or Engine.Run then advances the game before the checks. A purchase completes once
 * BillingStandIn.PayNext names its product, and clicks made before that leave it unbought.
 * Restart() drops the scene between phases, so later checks read only what was saved, and Dispose
 * clears the event config tables.
 */
using System;
using System.Globalization;
using System.Linq;
using BayatGames.SaveGamePro;
using EasyMobile;
using Elite.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Popup manager for the current test. Tests that call Restart() and still open popups
        /// create it again.
        /// </summary>
        ZUIManager zui;

        public ShopTests()
        {
            // Every test starts with a SoundBase and a ZUIManager, and a test rebuilds them itself
            // after a Restart() when it still needs them.
            Make<SoundBase>("SoundBase");
            zui = Make<ZUIManager>("ZUI");
        }

        /// <summary>
        /// Round-trip ("O") timestamp the given number of hours before now. For example, Ago(13) is
        /// thirteen hours ago in local time.
        /// </summary>
        static string Ago(double hours) => DateTime.Now.AddHours(-hours).ToString("O");

        /// <summary>An offer card: buy and sale buttons, a sale mark, and a timer when asked.</summary>
        static IAPUnit Unit(string name, IAPType type = IAPType.Other, bool timer = false, AirCraftKind plane = AirCraftKind.F100, Transform parent = null, bool useTime = true, Action<IAPUnit> more = null) => Make<IAPUnit>(name, parent, u =>
        {
            // The timer is an IAPTimeManager whose uniqueID is the card name. Its time text starts
            // inactive.
            if (timer)
            {
                var t = u.gameObject.AddComponent<IAPTimeManager>();
                (t.uniqueID, t.timeText) = (name, Make<Text>("Time", u.transform, active: false));
            }
            (u.namePackage, u.namePackageSaleOff, u.type, u.typeAirCraft, u.useTimeManager) = (name, name + "_sale", type, plane, useTime);
            (u.buttonPurchase, u.buttonPurchaseSaleOff, u.saleOffObj) = (Make<Button>("Buy", u.transform), Make<Button>("BuySale", u.transform, active: false), Make<Transform>("Sale", u.transform, active: false).gameObject);
            // Lets a caller adjust the card, or add components to it, after the standard wiring is
            // done.
            more?.Invoke(u);
        });

        /// <summary>
        /// A manager whose listIAP holds exactly the given cards, in the given order.
        /// </summary>
        static IAPManager Manager(params IAPUnit[] units) => Make<IAPManager>("Manager", init: m => m.listIAP = units.ToList());

        [Fact]
        public void ACardPurchaseGoesToTheMatchingCard()
        {
            IAPUnit pack = Unit("gem_pack_1"), plane = Unit("plane_f100", IAPType.AirCaft);
            var manager = Manager(pack, plane);
            var lone = Unit("lone");
            int index = -1;
            // The handler records the last index reported. pack is bought last, at index 0 of
            // listIAP, so 0 is expected.
            manager.BuySuccessfull += i => index = i;
            Engine.Step();

            // No PayNext has been queued yet, so plane stays unbought. lone is outside any
            // manager.
            plane.buttonPurchase.onClick.Invoke();
            lone.buttonPurchase.onClick.Invoke();
            Assert.False(plane.purchased);
            // The sale button pays under namePackageSaleOff, which is the card name plus _sale.
            BillingStandIn.PayNext("plane_f100_sale");
            plane.buttonPurchaseSaleOff.onClick.Invoke();
            BillingStandIn.PayNext("gem_pack_1");
            pack.buttonPurchase.onClick.Invoke();

            Assert.True(plane.purchased && pack.purchased);
            // A bought aircraft card disables both its buttons, while the gem pack stays buyable
            // for another purchase.
            Assert.False(plane.buttonPurchase.interactable || plane.buttonPurchaseSaleOff.interactable);
            Assert.True(pack.buttonPurchase.interactable);
            Assert.Equal(0, index);
            // After both purchases StarNumber is 1000 and F100 is still locked.
            Assert.Equal((1000, false), (GameUnit.Instance.StarNumber, AirCraftHandler.Instance.GetAirCraft(AirCraftKind.F100).isUnlocked));
        }

        [Fact]
        public void CardsShowOwnershipAndSales()
        {
            // Marks the starter pack as already bought, so its card must not be buyable.
            ClientDataCache.CheckBuyStarterPack = 1;
            IAPUnit owned = Unit("f38", IAPType.AirCaft, true, AirCraftKind.F38Lighting), starter = Unit("starter", IAPType.StarterPack), sale = Unit("f100", IAPType.AirCaft, true);
            var timedOut = 0;
            sale.TimedOutSaleOff += () => timedOut++;
            Engine.Step();

            // F38Lighting counts as owned from the start, so its card hides the sale mark,
            // disables purchase and switches its timer off.
            Assert.False(owned.buttonPurchase.interactable || owned.saleOffObj.activeSelf);
            Assert.False(owned.GetComponent<IAPTimeManager>().enabled);
            Assert.False(starter.buttonPurchase.interactable);
            AirCraftHandler.Instance.UnlockAirCraft(AirCraftKind.Xp55);
            Assert.Equal(4, ClientDataCache.KeySavePlane);

            // ActiveSale replaces the normal buy button with the sale mark. TimedOutFunc ends the
            // sale, raises TimedOutSaleOff once and swaps them back.
            sale.ActiveSale();
            Assert.True(sale.saleOffObj.activeSelf && !sale.buttonPurchase.gameObject.activeSelf);
            sale.GetComponent<IAPTimeManager>().TimedOutFunc();
            Assert.Equal(1, timedOut);
            Assert.True(!sale.saleOffObj.activeSelf && sale.buttonPurchase.gameObject.activeSelf);
        }

        [Fact]
        public void OfferTimersCountFromTheStoredStart()
        {
            // Stored starts: three began three hours ago minus half a second, thirteen began 13
            // hours ago, late began 73 hours ago, and fresh has none.
            ClientDataCache.SetLastTimeWithId("three", DateTime.Now.AddHours(-3).AddSeconds(0.5).ToString("O"));
            ClientDataCache.SetLastTimeWithId("thirteen", Ago(13));
            ClientDataCache.SetLastTimeWithId("late", Ago(73));
            IAPUnit three = Unit("three", timer: true), thirteen = Unit("thirteen", timer: true), late = Unit("late", timer: true), fresh = Unit("fresh", timer: true);
            Engine.Step();
            foreach (var unit in new[] { three, thirteen, late, fresh }) unit.ActiveSale();
            Engine.Step();

            // Nine hours remain after three have passed. The extra half second keeps the display
            // at 09:00:00 rather than 08:59:59.
            Assert.Equal("09:00:00", three.GetComponent<IAPTimeManager>().timeText.text);
            Assert.True(three.saleOffObj.activeSelf && late.saleOffObj.activeSelf && fresh.saleOffObj.activeSelf);
            // thirteen is past its window, so its sale and its time text stay hidden. late, at 73
            // hours, shows a sale again.
            Assert.False(thirteen.saleOffObj.activeSelf || thirteen.GetComponent<IAPTimeManager>().timeText.gameObject.activeSelf);
            // fresh had no stored start, so one is written at the current time.
            Assert.True((DateTime.Now - DateTime.Parse(ClientDataCache.GetLastTimeWithId("fresh"), null, DateTimeStyles.RoundtripKind)).TotalSeconds < 5);
            Assert.True(three.GetComponent<IAPTimeManager>().QuickCheck() && !thirteen.GetComponent<IAPTimeManager>().QuickCheck());

            // Two real seconds pass with frames run, and then the card is disabled. The stored
            // start must stay within half a second of the value read here.
            string start = ClientDataCache.GetLastTimeWithId("three");
            System.Threading.Thread.Sleep(2000);
            Engine.Step(2f);
            three.gameObject.SetActive(false);
            double moved = (DateTime.Parse(ClientDataCache.GetLastTimeWithId("three"), null, DateTimeStyles.RoundtripKind) - DateTime.Parse(start, null, DateTimeStyles.RoundtripKind)).TotalSeconds;
            Assert.InRange(moved, -0.5, 0.5);

            // again turns off requireDayTimeItself and uses maxTime 10. big gets a 10-second big
            // sale. Each 10.1-second loop lets both time out, so two loops give ends = 4.
            IAPUnit first = Unit("unique", timer: true), again = Unit("again", timer: true, more: u => (u.GetComponent<IAPTimeManager>().requireDayTimeItself, u.GetComponent<IAPTimeManager>().maxTime) = (false, 10)), big = Unit("big", timer: true);
            first.ActiveSaleUnique();
            Engine.Run(0.1f);
            // A second card sharing the id "unique". By the end its sale is shown and first's is
            // not.
            var unique = Unit("unique", timer: true);
            unique.ActiveSaleUnique();
            int ends = 0;
            again.TimedOutSaleOff += () => ends++;
            big.TimedOutSaleOff += () => ends++;
            for (int i = 0; i < 2; i++)
            {
                again.ActiveSale();
                big.ActiveBigSaleTime(10);
                Engine.Run(10.1f);
            }
            Assert.Equal((false, true, 4), (first.saleOffObj.activeSelf, unique.saleOffObj.activeSelf, ends));
        }

        [Fact]
        public void AnEndedOfferShowsItsExtension()
        {
            ExtendIAPUnit extend = null;
            // With useTime off, the card's ending is handled by the ExtendIAPUnit added below.
            var unit = Unit("book_offer", timer: true, useTime: false, more: u =>
            {
                extend = u.gameObject.AddComponent<ExtendIAPUnit>();
                (extend.namePackage, extend.buttonExtendPurchase, extend.extendObj1) = ("book_offer_extend", Make<Button>("Extend", active: false), new GameObject());
            });
            Manager(unit);
            Engine.Step();

            // When the offer times out, the extend button and extendObj1 appear and the normal buy
            // button hides.
            unit.GetComponent<IAPTimeManager>().TimedOutFunc();
            Assert.True(extend.buttonExtendPurchase.gameObject.activeSelf && extend.extendObj1.activeSelf);
            Assert.False(unit.buttonPurchase.gameObject.activeSelf);
            // The first extend click has no PayNext, so nothing is bought. Paying
            // book_offer_extend then marks the base card purchased.
            extend.buttonExtendPurchase.onClick.Invoke();
            Assert.False(unit.purchased);
            BillingStandIn.PayNext("book_offer_extend");
            extend.buttonExtendPurchase.onClick.Invoke();
            Assert.True(unit.purchased);
        }

        [Fact]
        public void TheGemSaleRemembersAPaidPack()
        {
            // Four timer cards under one GemUiIAPHandler. Only the card at index 2 is checked for
            // the sale.
            GemUiIAPHandler Handler() => Make<GemUiIAPHandler>("Gems", init: g => g.GetComponent<IAPManager>().listIAP = Enumerable.Range(0, 4).Select(i => Unit("gem_" + i, timer: true, parent: g.transform)).ToList());
            var low = Handler();
            Engine.Step();
            // With default progress, card 2 shows no sale.
            Assert.False(low.GetComponent<IAPManager>().listIAP[2].saleOffObj.activeSelf);
            Restart();

            // After LevelHighestNormalMode is set to 10, the same setup shows the sale on card 2.
            ClientDataCache.LevelHighestNormalMode = 10;
            Make<SoundBase>("SoundBase");
            var gems = Handler();
            var sales = new System.Collections.Generic.List<bool>();
            gems.SaleOff += sales.Add;
            Engine.Run(0.1f);
            Assert.True(gems.GetComponent<IAPManager>().listIAP[2].saleOffObj.activeSelf);
            // Pays the sale price on card 2. Pausing then has the handler save GemDictionary,
            // which is read back after Restart().
            BillingStandIn.PayNext("gem_2_sale");
            gems.GetComponent<IAPManager>().listIAP[2].PurchaseSaleOff();
            gems.InitCheckHandler();
            gems.SendMessage("OnApplicationPause", true);
            Restart();

            Handler().InitCheckHandler();
            var saved = new System.Collections.Generic.Dictionary<int, bool>();
            SaveGame.LoadInto("GemDictionary", saved);
            Assert.True(saved[2]);
            // SaleOff was raised once with true.
            Assert.Equal(new[] { true }, sales);
            Restart();

            // With the last gem sale three days back, a new handler shows exactly one sale card.
            ClientDataCache.LastDaySaleGem = Ago(72);
            var next = Handler();
            Engine.Run(0.1f);
            Assert.Single(next.GetComponent<IAPManager>().listIAP, u => u.saleOffObj.activeSelf);
        }

        /// <summary>The aircraft store book: three papers over six offer pages, its buttons, the map camera.</summary>
        UiIAPHandler Book()
        {
            // MapCamera on the main camera lets the test see the book switch map control off while
            // it is open and back on when it is hidden.
            Make<Camera>("Main Camera", init: c => c.gameObject.AddComponent<MapCamera>()).tag = "MainCamera";
            return Make<UiIAPHandler>("Book", init: b =>
            {
                // Six aircraft pages with kinds i % 5 + 1, so pages 0 to 4 use kinds 1 to 5 and
                // page 5 wraps to kind 1.
                b.allIAPPages = Enumerable.Range(0, 6).Select(i => Unit("page_" + i, IAPType.AirCaft, true, (AirCraftKind)(i % 5 + 1)).gameObject).ToArray();
                b.GetComponent<IAPManager>().listIAP = b.allIAPPages.Select(p => p.GetComponent<IAPUnit>()).ToList();
                // The book has three papers. CurrentPaper is the one shown.
                b.bookFlip = Make<AutoFlip>("Flip", init: f => f.ControledBook = Make<BookPro>("Pro", init: p => p.papers = new[] { new Paper(), new Paper(), new Paper() }));
                b.actionButtons = Enumerable.Range(0, 3).Select(i => Make<Button>("Page" + i, init: x => x.image = x.gameObject.AddComponent<Image>())).ToArray();
                (b.blocker, b.scrollView, b.exitBtn, b.previousBtn, b.nextBtn) = (new GameObject(), Make<ScrollRect>("Scroll"), Make<Button>("Exit", active: false), Make<Button>("Pre"), Make<Button>("Next"));
            });
        }

        [Fact]
        public void TheStoreBookOffersTheNextAircraft()
        {
            var book = Book();
            Engine.Step();

            var pages = book.allIAPPages.Select(p => p.GetComponent<IAPUnit>()).ToArray();
            // The sale marks depend on the weekday: on Saturday all of the first three pages show
            // a sale, and on other days only the first does.
            if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
                Assert.All(pages.Take(3), p => Assert.True(p.saleOffObj.activeSelf));
            else
                Assert.Equal(new[] { true, false, false }, pages.Take(3).Select(p => p.saleOffObj.activeSelf));
            // Only the first three pages are kept active.
            Assert.True(pages.Skip(3).All(p => !p.gameObject.activeSelf));
            Assert.False(Camera.main.GetComponent<MapCamera>().enabled);
            book.bookFlip.ControledBook.CurrentPaper = 0;
            // Sets the private _currentPage to 0, so NextPage moves the book from paper 0 to paper
            // 1.
            Set(book, "_currentPage", 0);
            book.NextPage();
            Engine.Step();
            Assert.Equal(1, book.bookFlip.ControledBook.CurrentPaper);
            book.OnHide();
            Assert.True(Camera.main.GetComponent<MapCamera>().enabled);
            // With AutoChangePage on, reopening and waiting six seconds leaves the book on paper
            // 1.
            UiIAPHandler.AutoChangePage = true;
            book.gameObject.SetActive(false);
            book.gameObject.SetActive(true);
            Engine.Run(6f);
            Assert.Equal(1, book.bookFlip.ControledBook.CurrentPaper);
            book.NextPage();
            book.OnHide();
            Engine.Run(1f);
            // Hiding after NextPage returns the book to paper 0, and Next is interactable again.
            Assert.Equal((0, true), (book.bookFlip.ControledBook.CurrentPaper, book.nextBtn.interactable));

            // Unlocks kinds 1 to 5, which covers every page's aircraft, so after reopening no page
            // can be bought.
            for (int kind = 1; kind < 6; kind++) AirCraftHandler.Instance.UnlockAirCraft((AirCraftKind)kind);
            book.gameObject.SetActive(false);
            book.gameObject.SetActive(true);
            Assert.All(pages, p => Assert.False(p.buttonPurchase.interactable));
        }

        StarterPack Starter() => Make<StarterPack>("Starter", init: s =>
        {
            (s.Pack, s.probabilityStarterPack, s.starterPacks, s.PopUpNotificationPay) = (MenuScene.Objects(2), new[] { 1, 3 }, new GameObject(), Make<Transform>("Paid", active: false).gameObject);
            (s.buttonStarterPack, s.timeStarerPack) = (Make<Button>("Button"), Make<Text>("Time"));
        });

        [Fact]
        public void TheStarterPackRunsTwelveHours()
        {
            Make<Popup>("PanelStarterPack", zui.transform, active: false);
            var fresh = Starter();
            Engine.Step();
            // A fresh starter pack counts down twelve hours. Any elapsed fraction of a second
            // drops the display below 12:00:00.
            Assert.Equal("11:59:59", fresh.timeStarerPack.text);
            // Exactly one of the two packs from MenuScene.Objects(2) is shown.
            Assert.Single(fresh.Pack, p => p.activeSelf);
            fresh.ButtonStarterPack();
            Assert.NotNull(zui.CurActivePopup);
            // Pausing saves ResetTimeStarterPack as the current time, within one second.
            fresh.SendMessage("OnApplicationPause", true);
            Assert.InRange((DateTime.Now - DateTime.Parse(ClientDataCache.ResetTimeStarterPack, null, DateTimeStyles.RoundtripKind)).TotalSeconds, -1, 1);
            Restart();

            zui = Make<ZUIManager>("ZUI");
            Make<Popup>("PanelStarterPack", zui.transform, active: false);
            // Thirteen hours after the start, past the twelve-hour run, the pack's button is
            // hidden.
            ClientDataCache.ResetTimeStarterPack = Ago(13);
            var ended = Starter();
            Engine.Step();
            Assert.False(ended.buttonStarterPack.gameObject.activeSelf);
            ended.ButtonStarterPack();
            // RewardBuySuccess sets both ad-removal flags and the starter-pack flag to 1. It also
            // shows the paid notice and leaves no popup open.
            ended.RewardBuySuccess();
            Assert.Equal((1, 1, 1), (ClientDataCache.CheckRemoveAds, ClientDataCache.CheckRemoveIronAds, ClientDataCache.CheckBuyStarterPack));
            Assert.True(ended.PopUpNotificationPay.activeSelf && zui.CurActivePopup == null);
            Restart();
            // With CheckBuyStarterPack at 1, a new StarterPack hides starterPacks.
            Assert.False(Starter().starterPacks.activeSelf);
        }

        void StartEvent()
        {
            // Event 0 runs from a day ago to a day ahead. CurrentEventItem starts at 0.
            EventModeConfigSheet.GetDictionary()[0] = new EventModeConfigSheet { id = 0, startTime = Ago(24), endTime = DateTime.Now.AddDays(1).ToString("O") };
            EventInit.Instance.CurrentEventItem = 0;
        }

        public override void Dispose()
        {
            // The config tables outlive a test's scene, so they are emptied here.
            EventModeConfigSheet.GetDictionary().Clear();
            EventRewardItemConfigSheet.GetDictionary().Clear();
            base.Dispose();
        }

        EventIAPUnit EventOffer(bool item) => Make<EventIAPUnit>("Offer", init: o =>
        {
            o.gameObject.AddComponent<Button>();
            (o.namePackage, o.isBuyEventItem, o.valueItem, o.aircraft) = (item ? "event_items" : "event_bundle", item, 5, AirCraftKind.Xp55);
            o.detail = Make<DetailEventItem>("Detail", init: d => d.text = Make<Text>("Text"));
        });

        [Fact]
        public void TheEventShopSellsDuringTheEvent()
        {
            // With no running event, the offer's button is disabled.
            Assert.False(EventOffer(true).GetComponent<Button>().interactable);
            StartEvent();
            EventIAPUnit items = EventOffer(true), bundle = EventOffer(false);
            Engine.Step();
            Assert.True(EventInit.IsInitialized && items.GetComponent<Button>().interactable);

            // The first click has no PayNext and buys nothing. The item pack adds valueItem 5 to
            // CurrentEventItem, and its detail text shows the total.
            items.GetComponent<Button>().onClick.Invoke();
            BillingStandIn.PayNext("event_items");
            items.GetComponent<Button>().onClick.Invoke();
            BillingStandIn.PayNext("event_bundle");
            bundle.GetComponent<Button>().onClick.Invoke();

            Assert.Equal(5, EventInit.Instance.CurrentEventItem);
            Assert.Equal("5", items.detail.text.text);
            Assert.True(AirCraftHandler.Instance.GetAirCraft(AirCraftKind.Xp55).isUnlocked);
            // The bundle unlocks Xp55 and leaves 200 gems and 11000 stars. After purchase it can
            // no longer be bought.
            Assert.Equal((200, 11000), (GameUnit.Instance.GemNumber, GameUnit.Instance.StarNumber));
            Assert.False(bundle.GetComponent<Button>().interactable);
            // An end time in the past makes TimedOutEvent true.
            EventModeConfigSheet.Get(0).endTime = Ago(1);
            Assert.True(EventInit.Instance.TimedOutEvent);
        }

        [Fact]
        public void TheWeeklyOfferRunsDuringTheEvent()
        {
            EventOfferUI Weekly(IAPComponent component) => Make<EventOfferUI>("Weekly", init: w =>
            {
                var timer = w.gameObject.AddComponent<IAPTimeManager>();
                (timer.uniqueID, timer.timeText, w.iapComponent) = ("weekly", Make<Text>("Time", active: false), component);
            });
            // Without an event, the weekly offer hides itself.
            Assert.False(Weekly(null).gameObject.activeSelf);

            StartEvent();
            var book = Book();
            book.gameObject.SetActive(false);
            Make<Popup>("Weekly", zui.transform, active: false);
            zui.OpenPopup("Weekly");
            var weekly = Weekly(Make<IAPComponent>("Notes", init: c => c.uiIAPHandler = book));
            Engine.Run(0.1f);
            // The time shows as hours, minutes and seconds, and the hours may have any number of
            // digits.
            Assert.Matches("^[0-9]+:[0-9]{2}:[0-9]{2}$", weekly.GetComponent<IAPTimeManager>().timeText.text);
            // Closing reopens the book with its blocker and exit button, and leaves no popup
            // active.
            weekly.Close();
            Assert.True(book.gameObject.activeSelf && book.blocker.activeSelf && book.exitBtn.gameObject.activeSelf);
            Assert.Null(zui.CurActivePopup);
            // A timed-out offer hides itself. Once re-enabled, its text changes after another
            // second, so the countdown still runs.
            weekly.GetComponent<IAPTimeManager>().TimedOutFunc();
            Assert.False(weekly.gameObject.activeSelf);
            weekly.gameObject.SetActive(true);
            Engine.Run(0.1f);
            var shown = weekly.GetComponent<IAPTimeManager>().timeText.text;
            Engine.Run(1.1f);
            Assert.NotEqual(shown, weekly.GetComponent<IAPTimeManager>().timeText.text);

            var stopped = Weekly(null);
            // DeActiveTimer disables the offer's IAPTimeManager.
            stopped.DeActiveTimer();
            Assert.False(stopped.GetComponent<IAPTimeManager>().enabled);
        }

        [Fact]
        public void TheRewardBarFillsBetweenItsPoints()
        {
            StartEvent();
            // Reward points are 10, 20 and 40. The bar uses startIndex 1 and holds rewards 1 and
            // 2.
            foreach (var (id, point) in new[] { (0, 10), (1, 20), (2, 40) }) EventRewardItemConfigSheet.GetDictionary()[id] = new EventRewardItemConfigSheet { id = id, point = point };
            EventItemProgress Bar(bool last) => Make<EventItemProgress>("Bar", init: b =>
            {
                (b.progressBar, b.thumbIcon, b.startIndex, b.isLast) = (Make<Image>("Fill", null, i => ((RectTransform)i.transform).sizeDelta = new Vector2(300, 10)), Make<RectTransform>("Thumb"), 1, last);
                b.itemOnMe = new[] { 1, 2 }.Select(i => Make<RewardEventItem>("Reward", init: r => (r.index, r.claimable) = (i, Make<Transform>("Claim", active: false).gameObject))).ToList();
                b.milestones = new[] { Make<RectTransform>("M1"), Make<RectTransform>("M2") }.ToList();
            });
            EventInit.Instance.CurrentEventItem = 21;
            var bar = Bar(false);
            Engine.Step();
            // At 21 the numbers fit a bar running from 11 to 40, 29 points long. The fill is (21 −
            // 11) / 29 = 10/29, and the first milestone sits at (20 − 11) / 29 of the bar's 300
            // width.
            Assert.Equal(10f / 29, bar.progressBar.fillAmount, 4);
            Assert.Equal(300f * 10 / 29, bar.thumbIcon.anchoredPosition.x, 3);
            Assert.Equal(300f * 9 / 29, bar.milestones[0].anchoredPosition.x, 3);
            Assert.True(bar.TrackingProgress());
            // Reward 1, at 20 points, is claimable at 21. Reward 2, at 40, is not.
            Assert.True(bar.itemOnMe[0].claimable.activeSelf && !bar.itemOnMe[1].claimable.activeSelf);

            EventInit.Instance.CurrentEventItem = 50;
            var full = Bar(true);
            var none = Bar(false);
            // At 50 both bars are full. The last bar keeps its thumb, visible at the 300 end,
            // while the other hides it.
            Assert.Equal((1f, 300f, true), (full.progressBar.fillAmount, full.thumbIcon.anchoredPosition.x, full.thumbIcon.gameObject.activeSelf));
            Assert.Equal((1f, false), (none.progressBar.fillAmount, none.thumbIcon.gameObject.activeSelf));
            EventInit.Instance.CurrentEventItem = 3;
            var below = Bar(false);
            // At 3, below the first point, the bar is empty and the thumb is hidden.
            Assert.Equal((0f, false), (below.progressBar.fillAmount, below.thumbIcon.gameObject.activeSelf));
            Assert.Equal(("special_aug_2019", 3), (EventInfo.GetCurentEventInfo().eventName, EventInfo.GetCurentEventInfo().numItems));
        }

        [Fact]
        public void TrialFlightAndTheLegacyShop()
        {
            // Trying plane 4 chooses Xp55, sets the try flag and loads the Loading scene.
            Make<EventPresentAircraft>("Present").OnClickTryPlaneEvent(4);
            Engine.Step();
            Assert.Equal((AirCraftKind.Xp55, true, "Loading"), (AirCraftHandler.Instance.GetChoosingAirCraft(), StepBarSelectPlane.isTryPlayGame, SceneManager.GetActiveScene().name));
            // isTryPlayGame is static, so it is reset here for later code.
            StepBarSelectPlane.isTryPlayGame = false;

            SceneManager.LoadScene("Menu");
            Engine.Step();
            Make<SoundBase>("SoundBase");
            var canvas = Make<Transform>("Canvas");
            Make<Transform>("PanelSpecialOffer", canvas);
            Make<Transform>("StartPack", canvas, active: false);
            var shop = Make<Shop>("Shop", init: s => s.ShopGame = Make<Transform>("ShopGame", active: false).gameObject);
            var log = CaptureLog();
            // While PanelSpecialOffer is active, BtnShop leaves ShopGame closed. Once the panel is
            // hidden, it opens the shop and logs button_click.
            shop.BtnShop();
            Assert.False(shop.ShopGame.activeSelf);
            canvas.Find("PanelSpecialOffer").gameObject.SetActive(false);
            shop.BtnShop();
            Assert.True(shop.ShopGame.activeSelf);
            Assert.Contains("button_click", log.ToString());
            shop.BtnExitShop();
            Assert.False(shop.ShopGame.activeSelf);
        }

        [Fact]
        public void BootPricesAndAds()
        {
            var firebase = Make<InitFirebase>("Firebase");
            // Steps until Firebase reports it is ready. The EasyMobile runtime is initialized by
            // then too.
            Assert.True(StepUntil(() => firebase.firebaseInitialized));
            Assert.True(RuntimeManager.IsInitialized());
            var label = Make<LocalizedData>("Price", init: l => { l.gameObject.AddComponent<Text>().text = "$0.99"; l.ID = "gem_pack"; });
            Engine.Step();
            // The localized price label keeps its text of $0.99.
            Assert.Equal("$0.99", label.GetComponent<Text>().text);

            var log = CaptureLog();
            // A mouse-up at (300, 70) drives the suite's OnGUI to the log message about
            // interstitial ads checked below.
            Event.current = new Event { type = EventType.MouseUp, mousePosition = new Vector2(300, 70) };
            Make<ShowTestSuite>("Suite").OnGUI();
            Assert.Contains("Cannot show Interestial ads", log.ToString());
            int rewarded = 0;
            // The rewarded callback does not run within one second.
            IronSourceManager.Instance.ShowRewardedAds(() => rewarded++);
            Engine.Run(1f);
            Assert.Equal(0, rewarded);
        }
    }
}
