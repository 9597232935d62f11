/*
 * Builds in code the objects a menu scene load would create, so tests can drive the hub, level map
 * and popups without loading a scene. The constructor's order matters: ZUI and its popups come
 * first, so P can find them by name when the hub is filled in. The map and line controller come
 * before the labels and hub that reference them. Tests set the static launch flags between
 * ResetStatics and construction. AddScroll adds the paged menu on top of the finished scene,
 * reusing its ZUI and hub.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static Game.Tests.GameTest;

namespace Game.Tests
{
    /// <summary>What the menu scene holds, built as a scene load would: camera, sound, music, ZUI with its menus and popups, the level map with its labels and paths, the hub.</summary>
    public class MenuScene
    {
        public readonly ZUIManager zui;
        public readonly ShowPopUpChoose hub;
        public readonly LevelsMap map;
        public readonly SetLastLevelUnlock labels;
        /// <summary>
        /// Forty-nine path transforms, one fewer than the fifty levels, each a root object with a
        /// single Dot SpriteRenderer as child 0.
        /// </summary>
        public readonly Transform[] lines;
        /// <summary>
        /// Handed to the line controller; tests compare renderer sprites by reference against
        /// these, so the same instances must be kept.
        /// </summary>
        public readonly Sprite dot = new Sprite(), grey = new Sprite();

        /// <summary>The hub's statics, as a fresh launch has them.</summary>
        public static void ResetStatics()
        {
            // Each flag goes through Set by name, so every test starts from the same state
            // whichever test ran before it.
            foreach (string flag in new[] { "checkGoUIUpgrade", "checkGoUISelectLevel", "checkGoUISelectMap", "isFightEndLess", "isFightBoss", "isWin" })
                Set(typeof(ShowPopUpChoose), flag, false);
            // Unlike the other flags, firstInGame starts true.
            Set(typeof(ShowPopUpChoose), "firstInGame", true);
            ShowPopUpChoose.modePlay = ShowPopUpChoose.openLevel = 0;
            StepBarSelectPlane.isTryPlayGame = Helper.isDemo = Helper.isAssaultMode = false;
        }

        /// <summary>
        /// Searches inactive children too, because popups are created inactive; popups added later
        /// with AddPopup are found as well. First throws if no popup has the name.
        /// </summary>
        public Popup P(string name) => zui.GetComponentsInChildren<Popup>(true).First(p => p.name == name);
        /// <summary>
        /// Reads activeSelf only, so a shown popup under an inactive parent still counts as shown.
        /// </summary>
        public bool Shown(string name) => P(name).gameObject.activeSelf;
        public Popup AddPopup(string name) => Make<Popup>(name, zui.transform, active: false);
        /// <summary>
        /// Fresh GameObjects named Object0, Object1 and so on, used for the hub's tab arrays and
        /// the nav bar's selection markers.
        /// </summary>
        public static GameObject[] Objects(int count) => Enumerable.Range(0, count).Select(i => new GameObject("Object" + i)).ToArray();

        public MenuScene()
        {
            // The MainCamera tag is what lets Camera.main find this camera.
            Make<Camera>("Main Camera").tag = "MainCamera";
            Make<SoundBase>("SoundBase");
            // Two clips; a test expects the first one to be playing and looping after start.
            Make<MusicBase>("Music", init: m => m.music = new[] { new AudioClip(), new AudioClip() });
            zui = Make<ZUIManager>("ZUI");
            // MenuHome is created active, while MenuShop and the menus from AddScroll start
            // inactive.
            Make<Menu>("MenuHome", zui.transform);
            Make<Menu>("MenuShop", zui.transform, active: false);
            // The names the hub and the tests look popups up by; all start inactive under ZUI.
            foreach (string name in new[] { "UISelectMap", "UISelectLevel", "UIUpgrade", "ModeAssault", "ModeIntercept", "UIRegister", "UILocalRanking", "PanelOnlineReward", "DogTagCharger", "Setting" })
                AddPopup(name);
            map = Make<LevelsMap>("LevelsMap", init: m =>
            {
                // Level i sits at x = i, so the character's x equals the level it stands on:
                // Level7 is at x 7.
                m.levels = Enumerable.Range(1, 50).Select(i => Make<Transform>("Level" + i, m.transform, t => t.position = new Vector3(i, 0, 0))).ToArray();
                m.character = Make<Transform>("Character");
            });
            lines = Enumerable.Range(0, 49).Select(i => Make<Transform>("Line" + i, null, t => Make<SpriteRenderer>("Dot", t))).ToArray();
            // Each private field of the controller is set by name.
            var linesController = Make<LinesController>("Lines", init: c => { Set(c, "lines", lines); Set(c, "spriteDot", dot); Set(c, "spriteDotGrey", grey); });
            labels = Make<SetLastLevelUnlock>("Labels", init: l =>
            {
                l.linesController = linesController;
                // Fifty label nodes, each with five Part children; tests reach level n's part k as
                // GetChild(n - 1).GetChild(k).
                for (int i = 1; i <= 50; i++)
                {
                    var node = Make<Transform>("Node" + i, l.transform);
                    for (int j = 0; j < 5; j++) Make<Transform>("Part" + j, node);
                }
            });
            // The hub is built last, so P can already find its popups and labels is already set.
            hub = Make<ShowPopUpChoose>("Hub", init: h =>
            {
                (h.textStar, h.textGem, h.textModule, h.textDogtag) = (Make<Text>("Star", h.transform), Make<Text>("Gem", h.transform), Make<Text>("Module", h.transform), Make<Text>("DogTag", h.transform));
                h.setLastLevelUnlock = labels;
                (h.uiUpgrade, h.uiselectMap, h.uiselectLevel, h.modeAssault, h.modeIntercept) = (P("UIUpgrade"), P("UISelectMap"), P("UISelectLevel"), P("ModeAssault"), P("ModeIntercept"));
                // ShowPopUp(0) opens this entry, the Setting popup.
                h.arrayStringPopUp = new[] { "Setting" };
                (h.TypesPackShop, h.LightTypesPackShop, h.ChestWheel, h.LightChestWheel) = (Objects(4), Objects(4), Objects(2), Objects(2));
            });
        }

        /// <summary>The paged scroll menu (shop, supplies, home, upgrade), its nav bar, the supplies tabs and the advanced page.</summary>
        public ScrollMenuManager AddScroll()
        {
            // The shop is found even though it is inactive; home is whatever menu ZUI reports as
            // active when this runs.
            Menu shop = zui.GetComponentsInChildren<Menu>(true).First(m => m.name == "MenuShop"), home = zui.CurActiveMenu;
            Menu supply = Make<Menu>("MenuSupplies", zui.transform, active: false), upgrade = Make<Menu>("MenuUpgrade", zui.transform, active: false);
            Make<NavManager>("Nav", init: n => n.selectedItems = Objects(4));
            var snap = Make<HorizontalScrollSnap>("Snap");
            var supplies = Make<UISupplies>("Supplies", active: false, init: s =>
                (s.lightButtonSupplies, s.lightButtonFreeGift, s.suppliesTab, s.freeGiftTab, s.panelLuckyWheel) = (new GameObject(), new GameObject(), new GameObject(), new GameObject(), P("Setting")));
            var preview = new GameObject("Preview");
            Make<Animator>("Plane", preview.transform);
            var advanced = Make<MenuAdvancedUpgrade>("Advanced", init: a =>
            {
                (a.previewWeapons, a.animators, a.showPopupChoose) = (new[] { preview }, new[] { new RuntimeAnimatorController(), new RuntimeAnimatorController() }, hub);
                (a.textRewardGem, a.textRewardModule, a.popupRewardFirstTimeAdvanced) = (Make<Text>("Gem"), Make<Text>("Module"), P("UIUpgrade"));
                (a.popupNotEnoughModule, a.popupNotEnoughGem) = (AddPopup("NotEnoughModule"), AddPopup("NotEnoughGemAdvanced"));
            });
            var view = new GameObject("ScrollView");
            view.AddComponent<ScrollRect>();
            var scroll = Make<ScrollMenuManager>("Scroll", init: s =>
            {
                (s.horizontalScrollSnap, s.scrollViewMenu, s.contentScrollViewRectTransform) = (snap, view, Make<RectTransform>("Content"));
                (s.menus, s.showPopupChoose, s.uiSupplies, s.menuAdvancedUpgrade) = (new[] { shop, supply, home, upgrade }, hub, supplies, advanced);
            });
            // Page changes from the snap update the nav bar, so a swipe and a nav click end in the
            // same state.
            snap.OnSelectionPageChangedEvent.AddListener(page => scroll.ChangeNavItemByHorizontalSnap());
            return scroll;
        }
    }
}
