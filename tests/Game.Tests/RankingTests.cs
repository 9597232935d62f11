/*
 * Tests for the leaderboard screens, which build the needed scene objects by hand, drive them
 * through a server session and check what rows, panels, flags and the player card display.
 * BuildBoards creates the shared menu pieces (sound, ZUI with its popups, flag sprites, the
 * endless board and the card popup), and every test but the flag test calls it first.
 * BuildRankingPopup and List add list views on top of it. Session registers two other players and
 * connects the local one with a chosen score, so leaderboard replies hold three entries. Static
 * fields such as DataLeaderboardSrc.listRank carry data between the lists, the card and the
 * assertions.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Squadron1943.Network;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Members used here without a declaration (server, Connect, Got, StepUntil, Make, Hidden,
    /// Engine, Restart) come from the base test class.
    /// </summary>
    public class RankingTests : OnlineTest
    {
        /// <summary>
        /// Set by BuildBoards; FlagsAreMappedByName is the only test that skips it, and it assigns
        /// flags itself.
        /// </summary>
        ZUIManager zui;
        IDCountryData flags;
        ShowRankingEndLess endless;
        ProfileRankinkItem card;
        /// <summary>
        /// Flag sprites keyed by name; country codes on RankInfo and OnlineCache resolve to these,
        /// so tests check them with Assert.Same.
        /// </summary>
        readonly Sprite vn = new Sprite { name = "vn" }, us = new Sprite { name = "us" };

        static Text T(string name, Transform parent) => Make<Text>(name, parent);
        static Image I(string name, Transform parent = null) => Make<Image>(name, parent);
        /// <summary>
        /// Searches inactive children too, because popups start hidden; First throws if no popup
        /// has that name.
        /// </summary>
        bool Shown(string popup) => zui.GetComponentsInChildren<Popup>(true).First(p => p.name == popup).gameObject.activeSelf;

        /// <summary>A list view over a row prefab (a Ranking on an inactive template) and its adapter.</summary>
        DataLeaderboardSrc List(string name) => Make<DataLeaderboardSrc>(name, init: d => d.mLoopListView = Make<LoopListView2>(name + "View", null, v =>
        {
            // Rows looks for spawned items under this content object.
            v.gameObject.AddComponent<ScrollRect>().content = Make<RectTransform>("Content", v.transform);
            // The row is made inactive and has no parent, so it stays outside the content and Rows
            // never counts the template itself.
            var row = Make<Ranking>("Row", null, r =>
            {
                // The loop list view works with items that carry LoopListViewItem2, so the
                // template needs one.
                r.gameObject.AddComponent<LoopListViewItem2>();
                (r.id, r.score, r.txtRanking, r.Co, r.avatar) = (T("Name", r.transform), T("Score", r.transform), T("Rank", r.transform), I("Flag", r.transform), I("Avatar", r.transform));
                (r.ImgRanking, r.btnShowInfo, r.iDCountryData) = (new[] { I("Gold", r.transform), I("Silver", r.transform), I("Bronze", r.transform) }, Make<Button>("Info", r.transform), flags);
            }, active: false);
            // This is the view's only prefab, so every row it spawns is a copy of this Ranking.
            v.ItemPrefabDataList.Add(new ItemPrefabConfData { mItemPrefab = row.gameObject });
        }));

        /// <summary>
        /// GetComponentsInChildren without true skips inactive objects, so only rows currently
        /// shown are returned.
        /// </summary>
        static Ranking[] Rows(DataLeaderboardSrc list) => list.mLoopListView.GetComponent<ScrollRect>().content.GetComponentsInChildren<Ranking>();

        /// <summary>What the menu holds for the boards: sound, ZUI and its popups, the flags, the endless board holding the card popup.</summary>
        void BuildBoards()
        {
            Make<SoundBase>("SoundBase");
            flags = ScriptableObject.CreateInstance<IDCountryData>();
            flags.ListSprites = new[] { vn, us };
            // A distinct default sprite lets tests tell, by reference, which avatars fell back to
            // it.
            CacheAvatarManager.Instance.defaultAvatar = new Sprite();
            zui = Make<ZUIManager>("ZUI");
            // Both popups start hidden; Shown checks them later, and the ranking popup opens
            // UIRegister for a scope that needs an account.
            foreach (string name in new[] { "UIRegister", "UIProfile" }) Make<Popup>(name, zui.transform, active: false);
            // The card stays hidden until ShowProfile opens its Popup after a short delay.
            card = Make<ProfileRankinkItem>("Card", zui.transform, c =>
            {
                c.gameObject.AddComponent<Popup>();
                (c.avatar, c.itemCountry, c.iDCountryData) = (I("Avatar"), I("Flag"), flags);
                (c.itemName, c.itemdmg, c.itemfuel, c.itemdrone, c.txtID, c.txtLevel, c.txtMedal) = (T("Name", null), T("Dmg", null), T("Fuel", null), T("Drone", null), T("ID", null), T("Level", null), T("Medal", null));
                (c.itemplayerCurChoosse, c.itemlistPlane) = (MenuScene.Objects(3), MenuScene.Objects(3));
            }, active: false);
            // The endless board owns the card popup that a row's info button opens through
            // ShowProfile.
            endless = Make<ShowRankingEndLess>("Endless", init: e =>
            {
                e.PopUpProfileRaninkItem = card.GetComponent<Popup>();
                // Order matters: tests read the endless list at index 0 and the local list at
                // index 1.
                e.mLoopListView = new[] { List("EndlessList"), List("LocalList"), List("EventList") };
                (e.scrollEndless, e.scrollLocal, e.scrollEvent) = (Make<ScrollRect>("ScrollEndless"), Make<ScrollRect>("ScrollLocal"), Make<ScrollRect>("ScrollEvent"));
                (e.contentEndless, e.contentLocal, e.contentEvent, e.Loading, e.LoadingRankingLocal, e.LoadingEvent) = (Hidden("Hidden"), Hidden("Hidden"), Hidden("Hidden"), new GameObject(), new GameObject(), new GameObject());
            });
        }

        /// <summary>
        /// Uses zui and the UIRegister popup, so it must run after BuildBoards; the popup stays
        /// hidden until OpenPopup.
        /// </summary>
        UILocalRanking BuildRankingPopup() => Make<UILocalRanking>("UILocalRanking", zui.transform, r =>
        {
            r.gameObject.AddComponent<Popup>();
            (r.typeButtonLights, r.scopeButtonLights, r.popupUIRegister) = (MenuScene.Objects(3), MenuScene.Objects(3), zui.GetComponentsInChildren<Popup>(true).First(p => p.name == "UIRegister"));
            (r.loopListView, r.LoadingRankingLocal, r.contentRanking, r.scrollRect) = (List("RankingList"), new GameObject(), new GameObject(), Make<ScrollRect>("Scroll"));
            // The test reads this panel back through LeaderboardPanelPlayer.instance to check the
            // local player's line.
            Make<LeaderboardPanelPlayer>("Panel", r.transform, p => (p.ImgAvatar, p.textName, p.textRank, p.textScore) = (I("Avatar"), T("Name", null), T("Rank", null), T("Score", null)));
        }, active: false);

        /// <summary>
        /// Gives the data of each leaderboard request the client sent, in sending order, so tests
        /// can count requests and read their type and scope.
        /// </summary>
        List<JToken> BoardRequests() => server.Received.Where(m => m.evt == "cs_get_leaderboard").Select(m => (JToken)m.data).ToList();

        /// <summary>
        /// With Session(30) the board becomes 50, 30, 10 and the local player sits second, which
        /// the first test checks as rank "2".
        /// </summary>
        void Session(int score)
        {
            OtherPlayer("{\"score\":50}");
            OtherPlayer("{\"score\":10}");
            OnlineCache.ScoreLocal = score;
            Connect();
            // Three update_player messages, one for each of the three players, mean the server
            // holds every score before any board is asked for.
            Assert.True(StepUntil(() => Got("update_player", 3)));
        }

        [Fact]
        public void TheRankingPopupListsTheBoard()
        {
            BuildBoards();
            var ranking = BuildRankingPopup();
            Session(30);

            zui.OpenPopup("UILocalRanking");
            // Opening resets the choice to the first type and first scope, so only those lights
            // are on.
            Assert.True(ranking.typeButtonLights[0].activeSelf && ranking.scopeButtonLights[0].activeSelf && !ranking.scopeButtonLights[1].activeSelf);
            Assert.True(ranking.LoadingRankingLocal.activeSelf && !ranking.contentRanking.activeSelf);
            // The popup first shows the loading object with the content hidden, and swaps them
            // once the reply arrives.
            Assert.True(StepUntil(() => ranking.contentRanking.activeSelf));

            var request = BoardRequests().Single();
            // The default request is type 0, scope 0, with a null eventName.
            Assert.Equal((0, 0, JTokenType.Null), ((int)request["type"], (int)request["scope"], request["eventName"].Type));
            var rows = Rows(ranking.loopListView);
            Assert.Equal(new[] { "50", "30", "10" }, rows.Select(r => r.score.text));
            // Rows are sorted by score, and each of the top three enables the medal image at its
            // own position.
            Assert.Equal(new[] { 0, 1, 2 }, rows.Select(r => System.Array.FindIndex(r.ImgRanking, i => i.enabled)));
            Assert.All(rows, r => Assert.Same(CacheAvatarManager.Instance.defaultAvatar, r.avatar.sprite));
            Assert.False(ranking.LoadingRankingLocal.activeSelf);
            // After filling, the list is scrolled back to the top.
            Assert.Equal(1f, ranking.scrollRect.verticalNormalizedPosition);
            var panel = LeaderboardPanelPlayer.instance;
            // The local player's panel shows a 1-based rank: the second of three rows gives "2".
            Assert.Equal(("Player 100003", "2", "30"), (panel.textName.text, panel.textRank.text, panel.textScore.text));
        }

        [Fact]
        public void TabsAskOncePerPairAndFollowTheLastChoice()
        {
            BuildBoards();
            var ranking = BuildRankingPopup();
            Session(30);
            zui.OpenPopup("UILocalRanking");
            Assert.True(StepUntil(() => ranking.contentRanking.activeSelf));
            // Holds the first reply's list so the test can later prove a repeated choice reuses
            // it.
            var first = DataLeaderboardSrc.listRank;

            ranking.ChooseTypeRanking(1);
            Assert.True(ranking.typeButtonLights[1].activeSelf && !ranking.typeButtonLights[0].activeSelf);
            // Switching back to type 0 before type 1 has loaded sends no new request, because the
            // pair (0, 0) was already asked; the wait therefore ends at two requests.
            ranking.ChooseTypeRanking(0);
            Assert.True(StepUntil(() => BoardRequests().Count == 2 && ranking.contentRanking.activeSelf));
            // Gives any late reply time to land before the reference check.
            Engine.Run(0.2f);

            // The cached reply for (0, 0) is shown again as the same list object.
            Assert.Same(first, DataLeaderboardSrc.listRank);
            ranking.ChooseScopeRanking(1);
            Assert.True(StepUntil(() => ranking.contentRanking.activeSelf));
            // Requests follow the choices: (0, 0) on open, (1, 0) for the type tab, (0, 1) for the
            // scope tab.
            Assert.Equal(new[] { (0, 0), (1, 0), (0, 1) }, BoardRequests().Select(r => ((int)r["type"], (int)r["scope"])));

            // Scope 2 sends nothing here; it opens the register popup and leaves the loading
            // object showing.
            ranking.ChooseScopeRanking(2);
            Engine.Run(0.2f);
            Assert.True(Shown("UIRegister"));
            Assert.Equal(3, BoardRequests().Count);
            Assert.True(ranking.LoadingRankingLocal.activeSelf);
        }

        [Fact]
        public void ARowOpensThePlayersCard()
        {
            BuildBoards();
            // Only the owned flag and the damage argument vary; the remaining constructor
            // arguments are fixed.
            PlayerAircraft Plane(bool owned, int damage) => new PlayerAircraft(owned, 0, false, 0, damage, 3, 1);
            DataLeaderboardSrc.listRank = new List<RankInfo> { new RankInfo { name = "Ace", code = 1234, country = "VN", fbId = "", level = "5", medal = "7", ownedAircrafts = new List<PlayerAircraft> { Plane(true, 2), Plane(false, 0), Plane(true, 4) } } };

            // ShowProfile stores the row index in the static stItem at once, but the card becomes
            // active only after a short delay.
            endless.ShowProfile(0);
            Assert.Equal(0, ProfileRankinkItem.stItem);
            Assert.False(card.gameObject.activeSelf);
            Engine.Run(0.05f);

            Assert.True(card.gameObject.activeSelf);
            Assert.Equal(("Ace", "ID: 1234", "Level: 5", "Medal: 7"), (card.itemName.text, card.txtID.text, card.txtLevel.text, card.txtMedal.text));
            Assert.Same(vn, card.itemCountry.sprite);
            Assert.Same(CacheAvatarManager.Instance.defaultAvatar, card.avatar.sprite);
            // The first plane has damage 2 and is owned, so the card shows the sheet entry at
            // index 2.
            Assert.Equal("Damage: " + UpgradeBulletDamageSheet.Get(2).dps, card.itemdmg.text);
            Assert.Equal("Fuel: " + UpgradeFuelSheet.Get(3).Hp, card.itemfuel.text);
            // Only the second slot, the plane that is not owned, is active in itemlistPlane.
            Assert.Equal(new[] { false, true, false }, card.itemlistPlane.Select(o => o.activeSelf));
            card.ChangePlane(1);
            // Choosing the plane that is not owned leaves the shown damage unchanged.
            Assert.Equal("Damage: " + UpgradeBulletDamageSheet.Get(2).dps, card.itemdmg.text);
            card.ChangePlane(2);
            // The third plane has damage 4, and the expected sheet index is 2 * 36 + 4 = 76.
            Assert.Equal("Damage: " + UpgradeBulletDamageSheet.Get(2 * 36 + 4).dps, card.itemdmg.text);
            Assert.True(card.itemplayerCurChoosse[2].activeSelf && !card.itemplayerCurChoosse[0].activeSelf);

            // A cached avatar, then a player whose avatar is downloaded; a null first plane shows zeros.
            var bob = CacheAvatarManager.Instance.dictImageDownloaded["7"] = new Sprite();
            // Bob's avatar is already cached under his id "7"; his first plane is null.
            DataLeaderboardSrc.listRank.Add(new RankInfo { name = "Bob", country = "", fbId = "7", ownedAircrafts = new List<PlayerAircraft> { null, Plane(true, 1) } });
            DataLeaderboardSrc.listRank.Add(new RankInfo { name = "Cy", country = "", fbId = "8" });
            // The card redraws when it is enabled, so toggling it off and on with a new stItem
            // shows a different entry without going through ShowProfile.
            void Open(int st) { card.gameObject.SetActive(false); ProfileRankinkItem.stItem = st; card.gameObject.SetActive(true); }
            Open(1);
            // A null first plane yields "Damage: 0", and the cached sprite is used as is.
            Assert.Equal(("Damage: 0", bob), (card.itemdmg.text, card.avatar.sprite));
            Assert.Equal(new[] { false, false, false }, card.itemplayerCurChoosse.Select(o => o.activeSelf));
            Assert.Equal(new[] { false, false, true }, card.itemlistPlane.Select(o => o.activeSelf));
            Open(2);
            // Cy's id "8" is not cached; after three frames at 60 per second the downloaded sprite
            // is stored under "8" and shown on the card.
            Engine.Run(3 / 60f);
            Assert.Same(CacheAvatarManager.Instance.dictImageDownloaded["8"], card.avatar.sprite);
        }

        [Fact]
        public void TheProfileHeaderShowsAndRenamesThePlayer()
        {
            BuildBoards();
            AccountManager.Instance.Name = "Ace";
            OnlineCache.Country = "us";
            Connect();
            Assert.True(StepUntil(() => Got("update_player")));
            // Made after the session connects, so on its first frame the header reads the
            // account's name, code and country.
            var header = Make<ProfileRanking>("Header", init: h =>
            {
                (h.txtName, h.txtIDInProfile, h.CoInProfile, h.avartar, h.iDCountryData) = (T("Name", null), T("ID", null), I("Flag"), I("Avatar"), flags);
                h.inputField = Make<InputField>("Input");
            });
            Engine.Step();
            Assert.Equal(("Ace", "Ace", "ID: 100001"), (header.txtName.text, header.inputField.text, header.txtIDInProfile.text));
            Assert.Same(us, header.CoInProfile.sprite);
            Engine.Run(0.1f);
            // With no Facebook id, the avatar falls back to the default after a short wait.
            Assert.Same(CacheAvatarManager.Instance.defaultAvatar, header.avartar.sprite);

            // Ending the edit renames the account and updates the header, then sends a second
            // update_player.
            header.inputField.onEndEdit.Invoke("Bob");
            Assert.Equal(("Bob", "Bob"), (AccountManager.Instance.Name, header.txtName.text));
            Assert.True(StepUntil(() => Got("update_player", 2)));
            header.inputField.text = "";
            // Ending the edit with an empty name puts the previous name back into the field.
            header.inputField.onEndEdit.Invoke("");
            Assert.Equal("Bob", header.inputField.text);
            header.ButtonProfile();
            Assert.True(Shown("UIProfile"));
            Restart();
            // After Restart the rename is still in the account, along with the code and an empty
            // Facebook id.
            Assert.Equal(("Bob", "100001", ""), (AccountManager.Instance.Name, AccountManager.Instance.Code, AccountManager.Instance.FbId));
        }

        [Fact]
        public void AvatarsAreDownloadedOnceAndShared()
        {
            BuildBoards();
            var list = List("List");
            DataLeaderboardSrc.listRank = new List<RankInfo> { new RankInfo { name = "Ace", country = "", fbId = "123", rank = 5 }, new RankInfo { name = "Bob", country = "" } };
            // Only the first entry is bound, so one row is spawned.
            list.mListItemTotalCount = 1;
            list.SetupScroll(0);
            var row = Rows(list)[0];
            // Binding does not download at once; the avatar request completes over the next
            // frames.
            Assert.False(CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey("123"));

            Engine.Run(3 / 60f);

            // The downloaded sprite is cached under the player's id, and its texture is named
            // after the picture address built from that id.
            var sprite = CacheAvatarManager.Instance.dictImageDownloaded["123"];
            Assert.Equal("https://graph.facebook.com/123/picture?type=small&width=135&height=135", sprite.texture.name);
            Assert.Same(sprite, row.avatar.sprite);
            var other = List("Other");
            other.mListItemTotalCount = 1;
            other.SetupScroll(0);
            // A second list bound to the same player reuses the cached sprite instead of
            // downloading again.
            Assert.Same(sprite, Rows(other)[0].avatar.sprite);
            endless.PlaySoundClick();

            // Bound again to a top-three entry with no Facebook id.
            Assert.Equal("6", row.txtRanking.text);
            row.SetItemData(1);
            // Update is called directly so the new binding is applied without stepping the engine.
            row.Update();
            // A top-three entry shows its medal image and leaves the rank text empty.
            Assert.Equal(("", true), (row.txtRanking.text, row.ImgRanking[0].enabled));
            Assert.Same(CacheAvatarManager.Instance.defaultAvatar, row.avatar.sprite);
        }

        [Fact]
        public void TheOlderLeaderboardReplyFillsTheEndlessLists()
        {
            BuildBoards();
            Session(30);
            DataLeaderboardSrc.listRank = Enumerable.Range(0, 3).Select(i => new RankInfo { name = "P" + i, rank = i, country = "", fbId = "" }).ToList();

            // The older request type; its reply fills both endless lists, with the local list's
            // rows spawned at once.
            new CSLeaderboard(1).Send();
            Assert.True(StepUntil(() => !endless.Loading.activeSelf));
            Assert.Equal(3, endless.mLoopListView[0].mListItemTotalCount);
            Assert.Equal(3, Rows(endless.mLoopListView[1]).Length);
            Assert.False(endless.contentLocal.activeSelf);
            // The local content is revealed shortly after the reply, not together with it.
            Engine.Run(0.12f);
            Assert.True(endless.contentEndless.activeSelf && endless.contentLocal.activeSelf);
            Assert.Equal(3, DataLeaderboardSrc.leaderboardEndlessData.topRanking.Count);

            var board = Make<EventRankingUI>("Event", init: e => (e.loopListView, e.loading, e.content, e.panelPlayer) = (List("EventBoard"), new GameObject(), Hidden("Hidden"), Make<LeaderboardPanelPlayer>("Panel", e.transform, p => (p.ImgAvatar, p.textName, p.textRank, p.textScore) = (I("A"), T("N", null), T("R", null), T("S", null)))));
            // The event board raises the static flag while it is active, and the flag routes the
            // next reply to the event list.
            Assert.True(EventRankingUI.FLAG_EVENT_RANKING);
            new CSLeaderboard(1).Send();
            Assert.True(StepUntil(() => !endless.LoadingEvent.activeSelf));
            Engine.Run(0.12f);
            Assert.True(endless.contentEvent.activeSelf);

            // The newer request's reply fills the event board and its panel, which shows the local
            // score of 30.
            new CSGetLeaderboard(0, 0, null).Send();
            Assert.True(StepUntil(() => board.content.activeSelf));
            Assert.Equal(3, Rows(board.loopListView).Length);
            Assert.Equal("30", board.panelPlayer.textScore.text);
            board.gameObject.SetActive(false);
            // Disabling the board clears the flag again.
            Assert.False(EventRankingUI.FLAG_EVENT_RANKING);
        }

        [Fact]
        public void FlagsAreMappedByName()
        {
            var other = new Sprite { name = "vn" };
            flags = ScriptableObject.CreateInstance<IDCountryData>();
            flags.CheckLoad();
            // With no sprites assigned, CheckLoad leaves the table null.
            Assert.Null(flags.Sprites);

            flags.ListSprites = new[] { vn, us, other };
            // Two sprites named "vn"; the later one wins, so the table maps "vn" to other.
            flags.CheckLoad();
            flags.ListSprites = new[] { us };
            // This third load does not shrink the table: it keeps both names and still maps "vn"
            // to other.
            flags.CheckLoad();

            Assert.Same(other, flags.Sprites["vn"]);
            Assert.Equal(2, flags.Sprites.Count);
            // An unknown code gives null, not an exception.
            Assert.Null(Make<Ranking>("Row", init: r => r.iDCountryData = flags).GetSpriteCountry("fr"));
        }
    }
}
