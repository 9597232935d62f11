/*
 * Drives the plane upgrade menu in a test scene: plane cards, upgrade bars, wingman panel,
 * power-up slots, the advanced weapon page and the screen's open and close animation. The
 * constructor builds a fresh MenuScene for each test. Tests that need the main screen call
 * BuildScreen, which assigns every serialized field through Make and then steps the engine once.
 * Each test then invokes button handlers or onClick events, advances time with Engine.Run, and
 * checks the UI, the popups the scene reports as shown, and the stored values. Calling Restart
 * checks that a value survives into a new session.
 */
using System.Linq;
using Coffee.UIExtensions;
using Elite.Data;
using NewUI;
using Squadron1943.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class UpgradeScreenTests : GameTest
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own scene and scroll
        /// menu.
        /// </summary>
        readonly MenuScene scene;
        readonly ScrollMenuManager scroll;
        UpgradeSystem system;
        StepBarSelectPlane planes;
        StepBarUpgrade[] bars;
        WingmanPanel wingman;

        public UpgradeScreenTests()
        {
            // Static menu state is reset before the scene is created, so nothing set by a previous
            // test carries over.
            MenuScene.ResetStatics();
            scene = new MenuScene();
            scroll = scene.AddScroll();
        }

        /// <summary>
        /// Both lookups index by the enum's number, so cards and bars must be built in enum order.
        /// </summary>
        AircraftItem Card(AirCraftKind kind) => planes.listAircraftItem[(int)kind];
        StepBarUpgrade Bar(UpgradeKind kind) => bars[(int)kind];
        static Text Label(string name, Transform parent = null) => Make<Text>(name, parent);
        /// <summary>
        /// The button's child Text is what the tests later read through GetComponentInChildren.
        /// </summary>
        static Button ButtonWithText(string name, Transform parent, bool active = true) => Make<Button>(name, parent, b => Label("Text", b.transform), active);

        /// <summary>The upgrade screen: its controllers, the plane cards, the three bars and the wingman panel.</summary>
        void BuildScreen()
        {
            // These names are the keys that scene.P and scene.Shown use to find each popup.
            foreach (string name in new[] { "NotEnoughGem", "NotEnoughGold", "BuyItem", "FreeGem", "UnlockFirst" }) scene.AddPopup(name);
            // The panel starts inactive. Opening it is expected to activate it, and a successful
            // wingman purchase to hide it again.
            wingman = Make<WingmanPanel>("WingmanPanel", scene.zui.transform, w =>
            {
                w.gameObject.AddComponent<Popup>();
                (w.listArtWingman, w.wingmanA, w.wingmanB, w.wingmanName) = (Enumerable.Range(0, 10).Select(i => Make<Image>("Art" + i)).ToList(), Make<Image>("A"), Make<Image>("B"), Label("Name"));
                w.contentPlane = new GameObject("Content");
                // Ten entries, one per aircraft, each with three child objects. The wingman test
                // checks child 1 of entry 0 after a purchase.
                for (int i = 0; i < 10; i++)
                {
                    var entry = Make<Transform>("Entry" + i, w.contentPlane.transform);
                    foreach (var part in MenuScene.Objects(3)) part.transform.SetParent(entry, false);
                }
                (w.btnBuyWingmanGem, w.btnBuyWingmanCraft) = (ButtonWithText("BuyGem", null).gameObject, ButtonWithText("BuyCraft", null).gameObject);
                (w.btnShowWingmanA, w.btnShowWingmanB, w.popupUnlockAircraftBeforeWingman) = (new GameObject(), new GameObject(), scene.P("UnlockFirst"));
            }, active: false);
            system = Make<UpgradeSystem>("UpgradeSystem", init: s =>
            {
                (s.popupChooseScript, s.sprIconGem, s.sprIconStar, s.wingManPanel, s.btnWingmanButtons) = (scene.hub, new Sprite(), new Sprite(), wingman, MenuScene.Objects(2));
                (s.popupNotEnoughGem, s.popupNotEnoughGold, s.popupBuyItem, s.popupRewardFirstTimeFreeGem) = (scene.P("NotEnoughGem"), scene.P("NotEnoughGold"), scene.P("BuyItem"), scene.P("FreeGem"));
                (s.txtTitlePopupUpgrade, s.txtDescriptPopupUpgrade, s.imgIconPopupUpgrade, s.txtDescriptionItem) = (Label("Title"), Label("Price"), Make<Image>("Icon"), Label("Description"));
            });
            // Bar k gets UpgradeKind k, matching the index used by Bar(kind). Six step images show
            // the level.
            bars = Enumerable.Range(0, 3).Select(k => Make<StepBarUpgrade>("Bar" + k, init: b =>
            {
                (b.kind, b.steps, b.textPrice, b.iconPrice) = ((UpgradeKind)k, Enumerable.Range(0, 6).Select(i => Make<Image>("Step" + i)).ToArray(), Label("Price"), Make<Image>("Icon"));
                (b.buttonUpgrade, b.blink) = (Make<Button>("Upgrade"), new GameObject("Blink"));
            })).ToArray();
            var content = Make<RectTransform>("Cards");
            var cards = Enumerable.Range(0, 10).Select(k => Make<AircraftItem>("Card" + k, content, c =>
            {
                // Cards are spaced 200 units apart down the list. Choosing card 3 therefore puts
                // the scroll content at y = 200 × 3 = 600.
                c.transform.localPosition = new Vector3(0, -200 * k, 0);
                (c.kind, c.effect, c.background, c.backgroundGray, c.backgroundNormal) = ((AirCraftKind)k, c.gameObject.AddComponent<UIEffect>(), Make<Image>("Background", c.transform), new Sprite(), new Sprite());
                (c.buttonSetUse, c.buttonBuyGem, c.buttonBuyCraft) = (ButtonWithText("Use", c.transform), ButtonWithText("BuyGem", c.transform, false), ButtonWithText("BuyCraft", c.transform, false));
                (c.priceGem, c.priceCraft) = (c.buttonBuyGem.GetComponentInChildren<Text>(true), c.buttonBuyCraft.GetComponentInChildren<Text>(true));
            })).ToList();
            planes = Make<StepBarSelectPlane>("Planes", init: p =>
            {
                (p.listAircraftItem, p.listStepBatUpgrade, p.lockPlane, p.notify) = (cards, bars.ToList(), new GameObject("Lock"), new GameObject("Notify"));
                p.scrollPlanes = Make<ScrollRect>("List", init: r => r.content = content);
            });
            // Step runs only after every field is assigned, so whatever it starts up sees a fully
            // wired screen.
            Engine.Step();
        }

        [Fact]
        public void PlaneCardsShowTheirPrice()
        {
            // The craft count is set before the screen is built, so the card shows it on its first
            // pass.
            AirCraftHandler.Instance.GetAirCraft(AirCraftKind.GrummanF6FHellcat).currentCraft = 3;
            BuildScreen();

            AircraftItem hellcat = Card(AirCraftKind.GrummanF6FHellcat), wildcat = Card(AirCraftKind.GrummanF4FWildcat), soon = Card((AirCraftKind)7);
            Assert.False(hellcat.buttonSetUse.gameObject.activeSelf);
            // The Hellcat is still locked, so its use button is hidden and it shows 3 of the 10
            // parts needed.
            Assert.Equal("3/10", hellcat.priceCraft.text);
            Assert.Equal("50", wildcat.priceGem.text);
            Assert.Same(wildcat.backgroundGray, wildcat.background.sprite);
            // Kind 7 has both buy buttons disabled. The F38Lighting card's effect is off, while
            // the locked Wildcat's is on.
            Assert.False(soon.buttonBuyGem.interactable || soon.buttonBuyCraft.interactable);
            Assert.False(Card(AirCraftKind.F38Lighting).effect.enabled);
            Assert.True(wildcat.effect.enabled);
        }

        [Fact]
        public void ChoosingAndUsingAPlane()
        {
            AirCraftHandler.Instance.UnlockAirCraft(AirCraftKind.F100);
            // F100 is plane index 3, and its fuel level is set to 2.
            UpgradePlayer.SaveUpgrade(3, UpgradeKind.Fuel, 2);
            BuildScreen();
            system.ScrollToPlaneSaveUnlock();
            var f100 = Card(AirCraftKind.F100);

            f100.GetComponent<Button>().onClick.Invoke();

            Assert.True(Card(AirCraftKind.F38Lighting).GetComponent<Animator>().GetBool("Inactive"));
            Assert.True(f100.GetComponent<Animator>().GetBool("Active"));
            Assert.Equal(AirCraftKind.F100, AirCraftHandler.Instance.GetChoosingAirCraft());
            // 200 × 3 gives the 600 scroll offset checked below.
            Assert.Equal(600f, planes.scrollPlanes.content.anchoredPosition.y);
            // Level 2 lights steps 0 and 1 only.
            Assert.True(Bar(UpgradeKind.Fuel).steps[1].enabled && !Bar(UpgradeKind.Fuel).steps[2].enabled);
            // The price row is plane index × 36 + level, so 3 × 36 + 2 gives row 110.
            Assert.Equal(UpgradeFuelSheet.Get(3 * 36 + 2).gold.ToString(), Bar(UpgradeKind.Fuel).textPrice.text);
            Assert.Equal(("Use", true), (f100.buttonSetUse.GetComponentInChildren<Text>().text, f100.buttonSetUse.interactable));

            f100.buttonSetUse.onClick.Invoke();
            // Using the plane stores index 3 and shows it as "In use". The previously used
            // F38Lighting card goes back to "Use".
            Assert.Equal((3, 3), (ClientDataCache.KeySavePlane, planes.ValueIdPlane));
            Assert.Equal(("In use", false), (f100.buttonSetUse.GetComponentInChildren<Text>().text, f100.buttonSetUse.interactable));
            Assert.Equal("Use", Card(AirCraftKind.F38Lighting).buttonSetUse.GetComponentInChildren<Text>().text);
            Restart();
            // A new select bar after Restart reads the stored plane index.
            Assert.Equal(3, Make<StepBarSelectPlane>("Planes").ValueIdPlane);
        }

        [Fact]
        public void BuyingAPlaneWithGemsOrParts()
        {
            GameUnit.Instance.AddGem(40);
            BuildScreen();
            var wildcat = Card(AirCraftKind.GrummanF4FWildcat);
            wildcat.SetSelected();

            // 40 gems is below the Wildcat's price of 50, so the purchase fails and the plane
            // stays locked.
            wildcat.buttonBuyGem.onClick.Invoke();
            Assert.True(scene.Shown("NotEnoughGem"));
            Assert.False(AirCraftHandler.Instance.GetAirCraft(AirCraftKind.GrummanF4FWildcat).isUnlocked);
            GameUnit.Instance.AddGem(20);
            wildcat.buttonBuyGem.onClick.Invoke();

            // 40 + 20 = 60 gems, and paying 50 leaves 10.
            Assert.Equal(10, GameUnit.Instance.GemNumber);
            Assert.True(AirCraftHandler.Instance.GetAirCraft(AirCraftKind.GrummanF4FWildcat).isUnlocked);
            Assert.True(wildcat.buttonSetUse.gameObject.activeSelf && !wildcat.buttonBuyGem.gameObject.activeSelf);
            Assert.False(planes.lockPlane.activeSelf);
            Assert.True(system.btnWingmanButtons[0].activeSelf);
            // Buying with gems is also expected to set both starter pack flags to 1.
            Assert.Equal((1, 1), (ClientDataCache.CheckButtonStarterPack, ClientDataCache.CheckBuyStarterPack));

            var hellcat = Card(AirCraftKind.GrummanF6FHellcat);
            AirCraftHandler.Instance.GetAirCraft(AirCraftKind.GrummanF6FHellcat).currentCraft = 9;
            // Nine parts is below the ten required, so this click unlocks nothing.
            hellcat.buttonBuyCraft.onClick.Invoke();
            Assert.False(AirCraftHandler.Instance.GetAirCraft(AirCraftKind.GrummanF6FHellcat).isUnlocked);
            AirCraftHandler.Instance.GetAirCraft(AirCraftKind.GrummanF6FHellcat).currentCraft = 12;
            hellcat.buttonBuyCraft.onClick.Invoke();
            Assert.True(AirCraftHandler.Instance.GetAirCraft(AirCraftKind.GrummanF6FHellcat).isUnlocked);
            // With 12 parts the unlock spends 10 and leaves 2.
            Assert.Equal(2, AirCraftHandler.Instance.GetCurrentPlaneCraft(AirCraftKind.GrummanF6FHellcat));
        }

        [Fact]
        public void UpgradingABarPaysTheRowPrice()
        {
            AirCraftHandler.Instance.UnlockAirCraft(AirCraftKind.F100);
            BuildScreen();
            // The test reads the upgrade effect's particle systems, so they exist before the
            // upgrade click.
            var effect = Make<UpgradePlaneEffect>("Effect", init: e => (e.plane1, e.plane2, e.plane3, e.plane4) = (Make<ParticleSystem>("1"), Make<ParticleSystem>("2"), Make<ParticleSystem>("3"), Make<ParticleSystem>("4")));
            Card(AirCraftKind.F100).SetSelected();
            var damage = Bar(UpgradeKind.BulletDamage);

            damage.OnClickUpgrade();

            // A bar at level 0 charges row 3 × 36 = 108, taken from the 1000-gold starting
            // balance.
            Assert.Equal(1000 - UpgradeBulletDamageSheet.Get(3 * 36).gold, GameUnit.Instance.StarNumber);
            Assert.Equal(1, PlayerProfile.GetCurProfile().playerAircafts[3].damageLv);
            Assert.True(damage.steps[0].enabled);
            // F100 plays the third particle system, consistent with the mapping checked in
            // TheUpgradeEffectFollowsThePlane.
            Assert.True(effect.plane3.isPlaying && !effect.plane1.isPlaying);
            GameUnit.Instance.MinusStar(GameUnit.Instance.StarNumber);
            damage.OnClickUpgrade();
            Assert.True(scene.Shown("NotEnoughGold"));
            // Level 35 is expected to read as MAX with the button disabled. The wingman bar stays
            // disabled because the F100 has no wingman.
            UpgradePlayer.SaveUpgrade(3, UpgradeKind.BulletDamage, 35);
            planes.UpdateBoardPlane();
            Assert.Equal("MAX", damage.textPrice.text);
            Assert.False(damage.buttonUpgrade.interactable);
            Assert.False(Bar(UpgradeKind.Wingman).buttonUpgrade.interactable);
        }

        [Theory]
        [InlineData(AirCraftKind.GrummanF4FWildcat, 1)]
        [InlineData(AirCraftKind.GrummanF6FHellcat, 2)]
        [InlineData(AirCraftKind.Xp55, 4)]
        [InlineData(AirCraftKind.Osprey, 0)]
        public void TheUpgradeEffectFollowsThePlane(AirCraftKind kind, int played)
        {
            var effect = Make<UpgradePlaneEffect>("Effect", init: e => (e.plane1, e.plane2, e.plane3, e.plane4) = (Make<ParticleSystem>("1"), Make<ParticleSystem>("2"), Make<ParticleSystem>("3"), Make<ParticleSystem>("4")));
            AirCraftHandler.Instance.ChooseAirCraft(kind);

            effect.RunParticle();

            var systems = new[] { effect.plane1, effect.plane2, effect.plane3, effect.plane4 };
            Assert.Equal(Enumerable.Range(1, 4).Select(i => i == played), systems.Select(p => p.isPlaying));
        }

        [Fact]
        public void OpeningAndClosingTheScreenMovesTheHome()
        {
            BuildScreen();
            // The scene gets a 1080 × 1920 select canvas, and the animated parts start at fixed
            // positions, so the moved positions can be checked as exact numbers.
            Make<RectTransform>("CanvasSelect", init: c => c.sizeDelta = new Vector2(1080, 1920));
            RectTransform R(string name, float x = 0, float y = 0, float height = 100) => Make<RectTransform>(name, init: r => (r.anchoredPosition, r.sizeDelta) = (new Vector2(x, y), new Vector2(100, height)));
            var home = Make<AnimationUIUpgrade>("Animation", init: a =>
            {
                (a.selectplane_upgrade, a.planeName, a.focusPlaneImage, a.RoadLight, a.lockScreen) = (R("Plane", 0, 100, 400), new GameObject(), Make<Image>("Focus"), new GameObject(), new GameObject());
                (a.spaceMiddle, a.BarMiddle_new, a.NewBottom_new, a.BarQuest_StarChest, a.SpaceButtonPlay) = (new[] { R("S0", -240), R("S1", 240) }, R("Middle", 0, 200), R("Bottom", 0, -800), new[] { R("Q0", -300), R("Q1", 300) }, R("Play"));
                a.imageBtnWingmanButtons = new[] { Make<Image>("Wingman") };
            });
            Engine.Step();
            scene.zui.OpenPopup("UIUpgrade");

            // While the show animation runs, the lock screen is up and Escape does not go back.
            home.OnShowAnimationUIUpgrade();
            Assert.True(home.lockScreen.activeSelf);
            Assert.False(scene.zui.EscIsBack);
            Engine.Run(0.55f);
            // After 0.55 s the quest bars have moved from ±300 to ±600.
            Assert.Equal((-600f, 600f), (home.BarQuest_StarChest[0].anchoredPosition.x, home.BarQuest_StarChest[1].anchoredPosition.x));
            Engine.Run(0.5f);
            // After another 0.5 s the middle spaces have moved from ±240 to ±480. The middle bar
            // rises from 200 to 400 at scale 0.8, and the plane moves to -760.
            Assert.Equal((-480f, 480f), (home.spaceMiddle[0].anchoredPosition.x, home.spaceMiddle[1].anchoredPosition.x));
            Assert.Equal((400f, 0.8f, -760f), (home.BarMiddle_new.anchoredPosition.y, home.BarMiddle_new.localScale.x, home.selectplane_upgrade.localPosition.y));
            Assert.False(home.lockScreen.activeSelf || home.SpaceButtonPlay.gameObject.activeSelf);
            Assert.True(scene.zui.EscIsBack);
            // During the open state the middle bar is parented to the animation object.
            Assert.Same(home.transform, home.BarMiddle_new.parent);

            Card(AirCraftKind.GrummanF4FWildcat).SetSelected();
            // The locked Wildcat is selected before hiding. Closing is expected to switch the
            // choice back to F38Lighting and show the notify marker.
            home.OnHideAnimationUIUpgrade();
            Engine.Run(1.1f);
            Assert.Null(home.BarMiddle_new.parent);
            // 1.1 s later everything is back at its start position and the middle bar is
            // unparented again, as when it was built.
            Assert.Equal((-300f, 300f, 200f, 100f), (home.BarQuest_StarChest[0].anchoredPosition.x, home.BarQuest_StarChest[1].anchoredPosition.x, home.BarMiddle_new.anchoredPosition.y, home.selectplane_upgrade.anchoredPosition.y));
            Assert.Equal(AirCraftKind.F38Lighting, AirCraftHandler.Instance.GetChoosingAirCraft());
            Assert.True(planes.notify.activeSelf);

            // With this flag set, the show call is expected to place the parts at their end
            // positions at once, with no time advanced.
            ShowPopUpChoose.checkGoUIUpgrade = true;
            home.OnShowAnimationUIUpgrade();
            Assert.Equal((-480f, 400f), (home.spaceMiddle[0].anchoredPosition.x, home.BarMiddle_new.anchoredPosition.y));
        }

        [Fact]
        public void PlaneInfoShowsTheChosenPlaneAndTriesIt()
        {
            Engine.Step();
            // Kind 8 shows the sixth aircraft model, and trying it neither starts a try run nor
            // sets the try flag.
            AirCraftHandler.Instance.ChooseAirCraft((AirCraftKind)8);
            AircraftInformation Info() => Make<AircraftInformation>("Info", init: i => (i.StarObjects, i.ListAircraft, i.aircraftName, i.aircraftDesc) = (MenuScene.Objects(5), MenuScene.Objects(6), Label("Name"), Label("Description")));
            var soon = Info();
            soon.OnClickTry();
            Assert.True(soon.ListAircraft[5].activeSelf);
            Assert.False(StepBarSelectPlane.isTryPlayGame);

            AirCraftHandler.Instance.ChooseAirCraft(AirCraftKind.GrummanF6FHellcat);
            var info = Info();
            // The Hellcat is expected to show two of the five stars, with model index 2 visible.
            Assert.Equal(new[] { true, true, false, false, false }, info.StarObjects.Select(s => s.activeSelf));
            Assert.Equal(new[] { false, false, true, false, false, false }, info.ListAircraft.Select(s => s.activeSelf));
            Assert.Equal("Grumman F6F Hellcat", info.aircraftName.text);
            info.OnClickTry();
            Engine.Step();
            Assert.True(StepBarSelectPlane.isTryPlayGame);
            // Trying a plane sets the static try flag and, after one step, makes the loading scene
            // active.
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);

            AirCraftHandler.Instance.ChooseAirCraft(AirCraftKind.F38Lighting);
            info = Info();
            Assert.Equal((AirCraftHandler.Instance.GetAirCraft(AirCraftKind.F38Lighting).name, true), (info.aircraftName.text, info.ListAircraft[0].activeSelf));
        }

        [Fact]
        public void BuyingAWingman()
        {
            BuildScreen();
            AirCraftHandler.Instance.ChooseAirCraft(AirCraftKind.GrummanF4FWildcat);
            // The Wildcat is locked, so buying its wingman only opens the unlock-first popup. The
            // parts counter reads 0/20.
            system.OnClickOpenWingManPanel();
            Assert.Equal("Grumman F4F Wildcat Wingman", wingman.wingmanName.text);
            Assert.Equal("0/20", wingman.btnBuyWingmanCraft.GetComponentInChildren<Text>().text);
            wingman.OnClickBuyWingmanByGem();
            Assert.True(scene.Shown("UnlockFirst"));

            AirCraftHandler.Instance.ChooseAirCraft(AirCraftKind.F38Lighting);
            wingman.gameObject.SetActive(false);
            system.OnClickOpenWingManPanel();
            // For the unlocked F38Lighting, only the gem button shows, priced at 100.
            Assert.Equal((true, false, "100"), (wingman.btnBuyWingmanGem.activeSelf, wingman.btnBuyWingmanCraft.activeSelf, wingman.btnBuyWingmanGem.GetComponentInChildren<Text>().text));
            wingman.OnClickBuyWingmanByGem();
            Assert.True(scene.Shown("NotEnoughGem"));
            // Adding the sheet price plus 5 should leave exactly 5 gems after the purchase.
            GameUnit.Instance.AddGem(WingmanInfoSheet.Get(0).gemToBuy + 5);
            wingman.OnClickBuyWingmanByGem();

            Assert.Equal(5, GameUnit.Instance.GemNumber);
            Assert.True(AirCraftHandler.Instance.GetWingmanInfo(AirCraftKind.F38Lighting).isUnlock);
            Assert.True(wingman.contentPlane.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
            Assert.False(wingman.gameObject.activeSelf);
            // The wingman bar turns interactive and blinks. The blink is expected to turn off
            // within 0.6 s.
            Assert.True(Bar(UpgradeKind.Wingman).buttonUpgrade.interactable && Bar(UpgradeKind.Wingman).blink.activeSelf);
            Engine.Run(0.6f);
            Assert.False(Bar(UpgradeKind.Wingman).blink.activeSelf);
            Restart();
            Assert.True(AirCraftHandler.Instance.GetWingmanInfo(AirCraftKind.F38Lighting).isUnlock);
        }

        [Fact]
        public void PowerUpSlotsPickOrBuy()
        {
            BuildScreen();
            // One HP power-up is added, so that slot can be picked without buying.
            PowerUpHandler.Instance.AddPowerUpNumber(PowerUpKind.HP, 1);
            BarItemsPlane Slot(PowerUpKind kind) => Make<BarItemsPlane>("Slot", init: b =>
                (b.typePowerUp, b.numberItems, b.imgStatusItem, b.objectNumberItems, b.objectOpenBuyItem, b.avatarItem) = (kind, Label("Count"), Make<Image>("Status"), new GameObject(), new GameObject(), Make<Image>("Avatar", null, i => i.sprite = new Sprite())));
            BarItemsPlane hp = Slot(PowerUpKind.HP), magnet = Slot(PowerUpKind.Magnetic);
            Engine.Step();

            hp.SwitchActiveItem();
            Assert.True(PowerUpHandler.Instance.GetPowerUp(PowerUpKind.HP).isChoosing);
            Assert.Equal(PowerUpHandler.Instance.GetPowerUp(PowerUpKind.HP).description, system.txtDescriptionItem.text);

            // 1000 − 900 leaves 100 gold, below the 250 price of the Magnetic item.
            GameUnit.Instance.MinusStar(900);
            magnet.SwitchActiveItem();
            Assert.Equal(("Magnetic", "250"), (system.txtTitlePopupUpgrade.text, system.txtDescriptPopupUpgrade.text));
            Assert.Same(magnet.avatarItem.sprite, system.imgIconPopupUpgrade.sprite);
            system.OnClickBuyItem();
            Assert.True(scene.Shown("NotEnoughGold"));
            GameUnit.Instance.AddStar(200);
            system.OnClickBuyItem();

            // 100 + 200 = 300 gold, and buying at 250 leaves 50. The item now has 3 left and is
            // picked.
            Assert.Equal(50, GameUnit.Instance.StarNumber);
            Assert.Equal(3, PowerUpHandler.Instance.GetPowerUp(PowerUpKind.Magnetic).remainNumber);
            Assert.True(PowerUpHandler.Instance.GetPowerUp(PowerUpKind.Magnetic).isChoosing);
            Assert.Equal("3", magnet.numberItems.text);
            Assert.False(scene.Shown("BuyItem"));
        }

        [Fact]
        public void UpgradeScreenButtons()
        {
            BuildScreen();
            scene.zui.OpenPopup("UIUpgrade");
            scene.zui.OpenPopup("Setting");
            // Going back from Setting and then closing the group should empty the popup stack.
            system.OnClickButtonBack();
            system.CloseGroupUpgrade();
            Assert.Empty(ZUIPopupStack.Instance.mAllStack);

            system.OpenShopGemByPopup();
            Assert.Equal("MenuShop", scene.zui.CurActiveMenu.name);
            // The gem shop opens shop tab 2 and the gold shop opens tab 1.
            Assert.True(scene.hub.TypesPackShop[2].activeSelf);
            system.OpenShopGoldByPopup();
            Assert.True(scene.hub.TypesPackShop[1].activeSelf);
            // Argument 1 pairs with the not-enough-gem popup and 0 with the not-enough-gold popup.
            // Each is closed by its matching method, leaving the stack empty.
            system.ActivePopUpNotEnoughMoney(1);
            system.DeactivePopUpNotEnoughGem();
            system.ActivePopUpNotEnoughMoney(0);
            system.DeactivePopUpNotEnoughGold();
            Assert.Empty(ZUIPopupStack.Instance.mAllStack);

            // The free-gem popup is expected after 1 s, with Escape disabled until then.
            system.ShowPopupIfFirstTime();
            Assert.False(scene.zui.EscIsBack);
            Engine.Run(1f);
            Assert.True(scene.Shown("FreeGem"));
            // Claiming 50 gems sets the first-time flag to 1 and closes the popup, and the flag
            // survives Restart.
            system.AddFreeGem(50);
            Assert.Equal((50, 1), (GameUnit.Instance.GemNumber, ClientDataCache.First_Time_Free_Gems));
            Assert.False(scene.Shown("FreeGem"));
            Restart();
            Assert.Equal(1, ClientDataCache.First_Time_Free_Gems);
        }

        [Fact]
        public void TheAdvancedPageRewardsTheFirstVisit()
        {
            var advanced = scroll.menuAdvancedUpgrade;
            Engine.Step();
            var plane = advanced.previewWeapons[0].GetComponentInChildren<Animator>();
            // The first-visit reward shows 100 gems and 300 modules.
            Assert.Equal(("100", "300"), (advanced.textRewardGem.text, advanced.textRewardModule.text));
            Assert.Same(advanced.animators[0], plane.runtimeAnimatorController);
            // The preview plane's animator controller changes with the chosen aircraft: controller
            // 0 for the starting plane and 1 for the Wildcat.
            AirCraftHandler.Instance.ChooseAirCraft(AirCraftKind.GrummanF4FWildcat);
            Assert.Same(advanced.animators[1], plane.runtimeAnimatorController);
            advanced.UnactivePreviewObjects();
            Assert.False(advanced.previewWeapons[0].activeSelf);

            // After the claim, the first-time popup call is expected to leave UIUpgrade unshown.
            // Gems, modules and the flag are credited.
            advanced.ClaimFirstTimeAdvancedReward();
            advanced.ShowPopupIfFirstTime();
            Engine.Run(1.1f);
            Assert.Equal((100, 300, 1), (GameUnit.Instance.GemNumber, GameUnit.Instance.ModuleNumber, ClientDataCache.Menu_AdvancedUpgrade_First_Time));
            Assert.False(scene.Shown("UIUpgrade"));
            advanced.GoShopTabModule();
            // The module shop opens shop tab 3.
            Assert.True(scene.hub.TypesPackShop[3].activeSelf);
            scene.zui.OpenPopup(advanced.popupNotEnoughModule);
            advanced.DeactivePopUpNotEnoughModule();
            Assert.False(advanced.popupNotEnoughModule.gameObject.activeSelf);
        }

        [Fact]
        public void AdvancedRowsUpgradeWithModules()
        {
            // Focus level 14 is expected to light two rank images and two sub-rank images, priced
            // from sheet row 14 in modules.
            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Focus, 14);
            var preview = Make<PlayerAttackPreview>("Preview", active: false);
            AdvancedUpgradeUITab Row() => Make<AdvancedUpgradeUITab>("Row", init: r =>
            {
                (r.advancedKind, r.gemIcon, r.moduleIcon, r.menuAdvancedUpgrade, r.preview) = (AdvancedKind.Focus, new Sprite(), new Sprite(), scroll.menuAdvancedUpgrade, preview);
                (r.listRank, r.listSubRank) = (Enumerable.Range(0, 5).Select(i => Make<Image>("Rank")).ToList(), Enumerable.Range(0, 6).Select(i => Make<Image>("Sub")).ToList());
                (r.upgradePrice, r.upgradePriceIcon, r.buttonUpgrade, r.notifyObject) = (Label("Price"), Make<Image>("Icon"), Make<Button>("Upgrade"), new GameObject());
            });
            var row = Row();
            Engine.Step();
            Assert.Equal(2, row.listRank.Count(i => i.enabled));
            Assert.Equal(2, row.listSubRank.Count(i => i.enabled));
            Assert.Equal(FocusWeaponSheet.Get(14).module.ToString(), row.upgradePrice.text);
            Assert.Same(row.moduleIcon, row.upgradePriceIcon.sprite);

            // The test starts with no modules, so the first click opens the not-enough-module
            // popup.
            row.buttonUpgrade.onClick.Invoke();
            Assert.True(scroll.menuAdvancedUpgrade.popupNotEnoughModule.gameObject.activeSelf);
            Assert.False(row.notifyObject.activeSelf);
            GameUnit.Instance.AddModule(FocusWeaponSheet.Get(14).module);
            // The notify marker turns on as soon as the balance covers the price, before any
            // click.
            Assert.True(row.notifyObject.activeSelf);
            row.buttonUpgrade.onClick.Invoke();

            Assert.Equal(0, GameUnit.Instance.ModuleNumber);
            // The purchase spends every module and stores level 15 under the LevelFocus key,
            // lighting a third sub-rank.
            Assert.Equal(15, AntiCheat.GetInt("LevelFocus"));
            Assert.Equal(3, row.listSubRank.Count(i => i.enabled));
            // Level 29 is expected to read as MAX with the button disabled.
            DataUpgradeAdvanced.SaveLevelDataUpgrade(AdvancedKind.Focus, 29);
            var last = Row();
            Engine.Step();
            Assert.Equal("MAX", last.upgradePrice.text);
            Assert.False(last.buttonUpgrade.interactable);
        }

        [Fact]
        public void WeaponPreviewsLoadOneAFrame()
        {
            var loaded = new System.Collections.Generic.List<(string, int)>();
            // Each loaded scene is recorded with the frame it arrived in, to check the load order
            // and timing.
            SceneManager.sceneLoaded += (s, mode) => loaded.Add((s.name, Time.frameCount));
            Make<AdvancedTechUI>("Tech");

            Engine.Run(0.1f);

            // The four preview scenes arrive in order on frames 1 to 4, one per frame. The active
            // scene stays the unnamed one.
            Assert.Equal(new[] { ("ScenePreview_00", 1), ("ScenePreview_01", 2), ("ScenePreview_02", 3), ("ScenePreview_03", 4) }, loaded);
            Assert.Equal("", SceneManager.GetActiveScene().name);
        }
    }
}
