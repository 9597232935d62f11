/*
 * Covers the offer wall client, in-game mission reporting and cross-promotion against a local
 * WallServer that each test owns. The constructor points RestAPIClient and the CrossPromotion
 * Setting at it, ServerDown swaps in a stopped server so requests fail, and Dispose stops it.
 * Controller builds the wall prefab tree in code under an inactive root. Tests step the engine
 * with StepUntil and check both client state and the server's own records, such as counts of
 * posts, gets and puts and claimed or finished missions.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elite.Data;
using GameSDK.CrossPromotion;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using WallServer = OfferWallServer.Server;

namespace Game.Tests
{
    /// <summary>Each test has its own offer wall server; the client and the catalogue point at it.</summary>
    public class OfferWallTests : GameTest
    {
        WallServer server = new WallServer();
        /// <summary>
        /// The server keys walls by this identifier together with Application.identifier.
        /// </summary>
        static string Device => SystemInfo.deviceUniqueIdentifier;

        public OfferWallTests() => PointAt(server);

        /// <summary>
        /// Both clients read the same base URL; the cross-promotion catalogue is
        /// crosspromotion.json beneath it.
        /// </summary>
        void PointAt(WallServer wall)
        {
            RestAPIClient.uri = wall.BaseUrl;
            // Edits the Setting asset loaded from Resources, which the cross-promotion code reads
            // its URL from.
            Resources.Load<GameSDK.CrossPromotion.Setting>(Const.SETTING_RESOURCES_PATH).jsonUrl = wall.BaseUrl + "crosspromotion.json";
        }

        /// <summary>A server that refuses: a port nothing listens on.</summary>
        void ServerDown()
        {
            // A fresh server is stopped at once, so its URL refuses connections.
            var gone = new WallServer();
            gone.Stop();
            PointAt(gone);
        }

        public override void Dispose()
        {
            // Stopped before the base teardown runs.
            server.Stop();
            base.Dispose();
        }

        static Text T(string name, Transform parent) => Make<Text>(name, parent);

        /// <summary>The wall screen prefab: a root whose child holds UIHandler, with the app bar (mission row template inside) and the toast as prefabs.</summary>
        static OfferWallController Controller(Orientation orientation = Orientation.Horizontal)
        {
            // Inactive, so the templates under it do not run their Awake or Start until copied.
            var prefabs = Make<Transform>("Prefabs", active: false);
            var bar = Make<AppHandler>("AppBar", prefabs, a =>
            {
                (a.appName, a.icon) = (T("Name", a.transform), Make<Image>("Icon", a.transform));
                var row = Make<MissionHandler>("Mission", a.transform, m => (m.missionName, m.rewardText, m.claimButton) = (T("Name", m.transform), T("Reward", m.transform), Make<Button>("Claim", m.transform)));
                // UIMissionCreater's appRect and mission fields are private; the Mission child
                // becomes its row template.
                a.gameObject.AddComponent<UIMissionCreater>();
                Set(a.GetComponent<UIMissionCreater>(), "appRect", a.transform);
                Set(a.GetComponent<UIMissionCreater>(), "mission", row.gameObject);
            });
            var toast = Make<DialogController>("Toast", prefabs, d => d.text = T("Text", d.transform));
            var wall = Make<Transform>("OfferWall", prefabs);
            // UIHandler's private AppBar, container, orientation and dialog fields are filled
            // through reflection.
            Make<UIHandler>("Screen", wall, u =>
            {
                Set(u, "AppBar", bar.gameObject);
                Set(u, "container", Make<RectTransform>("Container", u.transform));
                Set(u, "orientation", orientation);
                Set(u, "dialog", toast.gameObject);
            });
            // The controller holds the OfferWall root, not Screen. Closing is expected to destroy
            // that root.
            return Make<OfferWallController>("OfferWallController", init: c => c.offerWallPrefab = wall.gameObject);
        }

        /// <summary>
        /// Finds the first active UIHandler, i.e. the opened wall, not the inactive template.
        /// </summary>
        static UIHandler Screen => Object.FindObjectOfType<UIHandler>();
        static RectTransform[] Bars => Screen.GetComponentsInChildren<AppHandler>().Select(a => (RectTransform)a.transform).ToArray();

        [Fact]
        public void TheBootLoadCreatesTheDevicesWallAndMapsItsApps()
        {
            var controller = Controller();
            // Waits until the client has mapped both apps and reports a wall.
            Assert.True(StepUntil(() => RestAPIClient.Instance.appInfo.Count == 2 && controller.isHasOfferWall));
            var apps = RestAPIClient.Instance.appInfo;
            // One POST created the wall, and the source package stored is "google-play".
            Assert.Equal((1, "google-play", true), (server.Posts, PlayerPrefs.GetString("SourcePackgage"), server.HasWall(Device, Application.identifier)));
            Assert.Equal(new[] { "com.partner.one", "com.partner.two" }, apps.Select(a => a.packageName));
            // The partner apps have 2 and 3 missions.
            Assert.Equal(new[] { 2, 3 }, RestAPIClient.Instance.numberOfMissionEachApp);
            var first = apps[0].missions[0];
            Assert.Equal(("Install Partner One", "50", "Gem", true, false, "a1m1", "com.partner.one"), (first.name, first.reward, first.rewardKind, first.isFinish, first.isClaimed, first.code, first.packageName));
            Assert.Equal("Partner Two", apps[1].name);

            Restart();
            ServerDown();
            // Listen records every call of the event with its arguments.
            var loaded = Listen(typeof(RestAPIClient), nameof(RestAPIClient.OnOfferWallLoaded));
            controller = Controller();
            // Forced true first, so the failed load is what sets it back to false.
            controller.isHasOfferWall = true;
            Assert.True(StepUntil(() => loaded.Count == 1));
            Assert.Equal((false, false), ((bool)loaded[0][0], controller.isHasOfferWall));
        }

        [Theory]
        [InlineData(Orientation.Horizontal)]
        [InlineData(Orientation.Vertical)]
        public void TheWallButtonOpensTheWallWithABarPerAppAndTheirIcons(Orientation orientation)
        {
            Controller(orientation);
            var button = new GameObject("OfferWallButton");
            var listener = Make<OfferWallListenner>("Listener", init: l => Set(l, "btnOfferWall", button));
            // The button only turns on once the wall has loaded.
            Assert.True(StepUntil(() => button.activeSelf));
            listener.OpenOfferWall();
            // Waits for both bars and for their icons to download.
            Assert.True(StepUntil(() => Bars.Length == 2 && Bars.All(b => b.GetComponent<AppHandler>().icon.sprite != null)));
            Assert.Equal(new[] { "Partner One", "Partner Two" }, Bars.Select(b => b.GetComponent<AppHandler>().appName.text));
            // The served icon is a 2-pixel-wide texture.
            Assert.Equal(2, Bars[0].GetComponent<AppHandler>().icon.sprite.texture.width);
            // Horizontal bars step 450 apart and the container grows to 1090. Vertical bars stack,
            // each placed below the previous one's height plus 10.
            if (orientation == Orientation.Horizontal)
                Assert.Equal((new Vector2(216, -239), new Vector2(666, -239), 1090f), (Bars[0].anchoredPosition, Bars[1].anchoredPosition, ((RectTransform)Screen.transform.Find("Container")).sizeDelta.x));
            else
                Assert.Equal(new Vector2(300, -Bars[0].sizeDelta.y - 10), Bars[1].anchoredPosition);

            ServerDown();
            // Reloading against a dead server hides the button again.
            RestAPIClient.Instance.GetOfferWallInfo(false);
            Assert.True(StepUntil(() => !button.activeSelf));
        }

        [Theory]
        [InlineData(Orientation.Vertical, 3, "(0.0, -330.0) (0.0, -430.0)", 600, 500)]
        [InlineData(Orientation.Horizontal, 2, "(190.0, -130.0)", 0, 190)]
        public void MissionRowsAreLaidOutByOrientation(Orientation orientation, int count, string copies, float width, float height)
        {
            var prefabs = Make<Transform>("Prefabs", active: false);
            // true includes inactive objects, since the template tree sits under an inactive root.
            var bar = Controller().offerWallPrefab.GetComponentInChildren<UIHandler>(true);
            // A copy of the private AppBar template is made, so its mission template can be laid
            // out freely.
            var creater = Instantiate(((GameObject)Get(bar, "AppBar"))).GetComponent<UIMissionCreater>();
            // Every mission is unfinished and unclaimed, so no row shows a claim button.
            var missions = Enumerable.Range(0, count).Select(i => new MissionInfo("M" + i, "5", false, false, "", "p", "Star", "c" + i)).ToList();
            creater.CreateMission(count, missions, orientation);
            var rows = creater.GetComponentsInChildren<MissionHandler>();
            // Vertical: three rows, with copies at y -330 and -430, 100 apart, and a 600 × 500
            // bar. Horizontal: the second row sits at (190, -130) and the bar is 0 × 190.
            // Positions compare as Vector2 text with one decimal.
            Assert.Equal(("M0", copies, new Vector2(width, height)), (rows[0].missionName.text, string.Join(" ", rows.Skip(1).Select(r => ((RectTransform)r.transform).anchoredPosition)), ((RectTransform)creater.transform).sizeDelta));
            Assert.All(rows, r => Assert.False(r.claimButton.gameObject.activeSelf));
        }

        static T Instantiate<T>(T original) where T : Object => Object.Instantiate(original);

        [Fact]
        public void ClaimingAFinishedMissionPaysItShowsTheToastAndReloadsTheWall()
        {
            var controller = Controller();
            Make<OfferWallListenner>("Listener", init: l => Set(l, "btnOfferWall", new GameObject("Button")));
            Assert.True(StepUntil(() => controller.isHasOfferWall));
            controller.ShowOfferWall();
            Assert.True(StepUntil(() => Bars.Length == 2));
            var rows = Bars[0].GetComponentsInChildren<MissionHandler>();
            // Only the finished first mission shows its claim button and reward text.
            Assert.Equal(("50 Gem", true, false), (rows[0].rewardText.text, rows[0].claimButton.gameObject.activeSelf, rows[1].claimButton.gameObject.activeSelf));
            int gets = server.Gets, gems = GameUnit.Instance.GemNumber;
            rows[0].Claim();
            // Claiming triggers another GET, and the bars are rebuilt as new objects whose first
            // row no longer offers a claim.
            Assert.True(StepUntil(() => server.Gets > gets && Bars.Length == 2 && !Bars[0].GetComponentsInChildren<MissionHandler>()[0].claimButton.gameObject.activeSelf && Bars[0] != rows[0].transform.parent));
            // The server records a1m1 as claimed, 50 gems are added and the toast repeats the
            // reward.
            Assert.Equal((true, gems + 50, "50 Gem"), (server.IsClaimed(Device, Application.identifier, "a1m1"), GameUnit.Instance.GemNumber, Screen.GetComponentInChildren<DialogController>().text.text));

            gets = server.Gets;
            // Regaining focus refetches the wall. After 0.2 s there are still two bars, not
            // duplicates.
            Screen.SendMessage("OnApplicationFocus", true);
            Assert.True(StepUntil(() => server.Gets > gets));
            Engine.Run(0.2f);
            Assert.Equal(2, Bars.Length);

            var root = Screen.transform.parent.gameObject;
            Screen.Close();
            Engine.Step();
            // Unity's overloaded == reports the destroyed wall root as null.
            Assert.True(root == null);
        }

        [Fact]
        public void MissionsDoneHereAreReportedOnceOrQueuedUntilTheServerAnswers()
        {
            var missions = Make<MissionInClientsController>("Missions");
            Engine.Step();
            // Before any wall has loaded, a completion sends no PUT.
            missions.CompleteMission("a2m1");
            Engine.Run(0.5f);
            Assert.Equal(0, server.Puts);

            var wall = new GameObject("Wall").AddComponent<OfferWallController>();
            Assert.True(StepUntil(() => wall.isHasOfferWall));
            // With the wall loaded and the source package set, the next completion is reported.
            PlayerPrefs.SetString("SourcePackgage", "com.partner.one");
            missions.CompleteMission("a2m1");
            Assert.True(StepUntil(() => PlayerPrefs.GetInt("offerWall_MissionCompleted_a2m1") == 1));
            // The server marks a2m1 finished, the per-mission flag is 1 and nothing is queued.
            Assert.Equal((true, false), (server.IsFinished(Device, Application.identifier, "a2m1"), PlayerPrefs.HasKey("MissionCompleteWhenNoInternet")));
            // A second completion of the same mission sends no second PUT.
            missions.CompleteMission("a2m1");
            Engine.Run(0.5f);
            Assert.Single(server.MissionPuts);

            ServerDown();
            missions.CompleteMission("a2m2");
            missions.CompleteMission("a2m3");
            Engine.Run(0.5f);
            // While the server is down, ids queue comma-joined in call order and their flags stay
            // 0.
            Assert.Equal(("a2m2,a2m3", 0), (PlayerPrefs.GetString("MissionCompleteWhenNoInternet"), PlayerPrefs.GetInt("offerWall_MissionCompleted_a2m2")));

            Restart();
            PointAt(server);
            Make<MissionInClientsController>("Missions");
            // A new controller after restart flushes the queue, flags both missions and deletes
            // the queue key.
            Assert.True(StepUntil(() => PlayerPrefs.GetInt("offerWall_MissionCompleted_a2m2") == 1 && PlayerPrefs.GetInt("offerWall_MissionCompleted_a2m3") == 1));
            Assert.False(PlayerPrefs.HasKey("MissionCompleteWhenNoInternet"));
        }

        [Fact]
        public void CrossPromotionShowsTheBundledItemsLoadsTheServersAndKeepsThemForOffline()
        {
            // Reset so the onReady count starts from this run.
            CrossPromotion.isReady = false;
            var ready = Listen(typeof(CrossPromotion), nameof(CrossPromotion.onReady));
            var offline = Listen(typeof(CrossPromotion), nameof(CrossPromotion.onLoadOfflineDataComplete));
            var online = Listen(typeof(CrossPromotion), nameof(CrossPromotion.onLoadOnlineDataComplete));
            CrossPromotion.Run();
            Assert.True(StepUntil(() => online.Count == 1));
            // onReady fired once. The offline load fails, and the online load completes.
            Assert.Equal((1, true, LoadDataStatus.Fail, LoadDataStatus.Complete), (ready.Count, CrossPromotion.isReady, (LoadDataStatus)offline[0][0], (LoadDataStatus)online[0][0]));
            // The downloaded catalogue is written to disk; spaces are removed before matching.
            Assert.Contains("\"Version\":2", File.ReadAllText(Fu.GetJsonFilePath()).Replace(" ", ""));
            // Both the icon and the fullscreen image are saved next to it.
            Assert.True(File.Exists(Fu.GetImageFilePath("icon1.png")) && File.Exists(Fu.GetImageFilePath("fullscreen1.png")));
            string Names(List<GameSDK.CrossPromotion.Item> items) => string.Join(",", items.Select(i => i.name));
            // Successive calls rotate through the three items: One, Two, then Three, One. Asking
            // for five returns the three available, continuing from Two.
            Assert.Equal(("Partner One,Partner Two", "Partner Three,Partner One", "Partner Two,Partner Three,Partner One"), (Names(CrossPromotion.GetItem(2)), Names(CrossPromotion.GetItem(2)), Names(CrossPromotion.GetItem(5))));

            Restart();
            ServerDown();
            // Run(false) against a dead server must fall back to the files saved above.
            CrossPromotion.Run(false);
            Assert.True(StepUntil(() => online.Count == 2));
            Assert.Equal(LoadDataStatus.Complete, (LoadDataStatus)offline[1][0]);
            Assert.Equal("Partner Two", Names(CrossPromotion.GetItem(3)));
            // The offline items have their images loaded from disk.
            Assert.All(CrossPromotion.GetItem(3), item => Assert.NotNull(item.image));
        }
    }
}
