/*
 * Drives the game's online client against an in-process server and checks three things: the order
 * of events the server records, what the client keeps in its cache and save data, and how it
 * behaves with nobody listening. The abstract base owns one server per test. Connect fills the
 * cache and creates the client component. Events and Got read the server's received list, which
 * StepUntil polls while the engine advances. Dispose stops the server and then runs the base
 * teardown. Each concrete test makes a fresh connection and asserts on the recorded messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using BestHTTP.SocketIO;
using Elite.Data;
using GameServer;
using Squadron1943.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Tests against the game server's stand-in, started in-process on a free port.</summary>
    public abstract class OnlineTest : GameTest
    {
        /// <summary>
        /// Each Connect aims at this Port unless given another. Its Received list is read in
        /// arrival order, so tests can compare whole event sequences.
        /// </summary>
        protected readonly Server server = new Server();

        /// <summary>
        /// The cache is filled before the component is created. An empty token therefore starts a
        /// first session (get_token) and a stored one a returning session (validate_token), as the
        /// tests below show. The port override lets a test aim at a port nobody listens on.
        /// </summary>
        protected LanleFenMain Connect(string token = "", string code = "", int? port = null)
        {
            OnlineCache.Token = token;
            OnlineCache.Code = code;
            var main = new GameObject("LanleFenMain").AddComponent<LanleFenMain>();
            main.uri = $"http://127.0.0.1:{port ?? server.Port}/1943/";
            return main;
        }

        /// <summary>
        /// Tests compare this whole array, which checks both the order of events and that nothing
        /// extra reached the server.
        /// </summary>
        protected string[] Events() => server.Received.Select(m => m.evt).ToArray();

        /// <summary>
        /// True once at least count messages of that event have arrived, so waiting for a second
        /// update_player is Got(evt, 2).
        /// </summary>
        protected bool Got(string evt, int count = 1) => server.Received.Count(m => m.evt == evt) >= count;

        /// <summary>Another player's account, made by a plain client: get_token, then update_player with these fields.</summary>
        protected void OtherPlayer(string playerJson)
        {
            // The baseline count makes the wait below look for this client's update, not one
            // already recorded.
            int updates = server.Received.Count(m => m.evt == "update_player");
            using var other = new TcpClient("127.0.0.1", server.Port);
            var read = new StreamReader(other.GetStream());
            var write = new StreamWriter(other.GetStream()) { AutoFlush = true };
            // Each ReadLine waits for one server line: first the one sent on connect, then the
            // reply to get_token. As a result, update_player only goes out once the token exists.
            read.ReadLine();
            write.WriteLine("{\"event\":\"get_token\",\"data\":{}}");
            read.ReadLine();
            write.WriteLine("{\"event\":\"update_player\",\"data\":{\"player\":" + playerJson + "}}");
            // The client is disposed when the method returns, so this wait keeps it open until the
            // server has stored the player.
            Assert.True(StepUntil(() => Got("update_player", updates + 1)));
        }

        public override void Dispose()
        {
            server.Stop();
            base.Dispose();
        }
    }

    public class OnlineTests : OnlineTest
    {
        [Fact]
        public void AFirstSessionGetsATokenAndSendsThePlayer()
        {
            // The dog tag is set before connecting so that the player record sent in update_player
            // carries 177, checked below next to gold 1000.
            DogTagHandler.Instance.SetDogTag(177);
            var main = Connect();

            Assert.True(StepUntil(() => Got("update_player")));

            Assert.Equal(new[] { "get_token", "update_player" }, Events());
            // A new token is 32 lowercase hex characters and the first code issued is 100001. The
            // token is also written to save data under ONLINE_TOKEN.
            Assert.Matches("^[0-9a-f]{32}$", OnlineCache.Token);
            Assert.Equal("100001", OnlineCache.Code);
            Assert.Equal(OnlineCache.Token, BayatGames.SaveGamePro.SaveGame.Load<string>(OnlineCache.ONLINE_TOKEN));
            var player = server.Received[1].data["player"];
            Assert.Equal((1000, 177), ((int)player["gold"], (int)player["dogtag"]));
            // manager is a private field, read through reflection to check that the socket's id
            // travels as the session query parameter and version as 1.
            var manager = (SocketManager)typeof(LanleFenMain).GetField("manager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
            Assert.Equal(manager.Socket.Id, manager.Options.AdditionalQueryParams["session"]);
            Assert.Equal("1", manager.Options.AdditionalQueryParams["version"]);
        }

        [Fact]
        public void AReturningSessionValidatesItsToken()
        {
            Connect();
            Assert.True(StepUntil(() => Got("update_player")));
            string token = OnlineCache.Token, code = OnlineCache.Code;
            // Restart begins a new run. The saved token and code are handed back in, so this
            // session has to validate rather than request a token.
            Restart();

            Connect(token, code);
            Assert.True(StepUntil(() => Got("update_player", 2)));

            // The second session sends validate_token and never a second get_token.
            Assert.Equal(new[] { "get_token", "update_player", "validate_token", "update_player" }, Events());
        }

        [Fact]
        public void AnUnknownTokenIsReplacedByANewOne()
        {
            // A well-formed token and code that the server never issued.
            Connect("0123456789abcdef0123456789abcdef", "100777");

            Assert.True(StepUntil(() => Got("update_player")));

            // Validation fails, so the client falls back to get_token. The new code 100001
            // replaces 100777 both in the cache and in save data under ONLINE_CODE.
            Assert.Equal(new[] { "validate_token", "get_token", "update_player" }, Events());
            Assert.Equal("100001", OnlineCache.Code);
            Assert.Equal(OnlineCache.Code, BayatGames.SaveGamePro.SaveGame.Load<string>(OnlineCache.ONLINE_CODE));
        }

        [Fact]
        public void WithNoServerTheGameRunsOffline()
        {
            // Binding port 0 takes a free port from the OS. Stopping the listener right away
            // leaves nothing listening there, so the connection has to fail.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            var log = CaptureLog();

            Connect(port: port);
            // Once the client has logged its error, a ping finds no session and is dropped with a
            // log line naming its event.
            Assert.True(StepUntil(() => log.ToString().Contains("OnError")));
            new CSPing().Send();
            Engine.Step();

            Assert.Contains("Net drop ping_", log.ToString());
        }

        [Fact]
        public void AnImportantMessageWaitsForTheSession()
        {
            Connect();
            // Sent with true before the session exists, the score is held and delivered after
            // get_token, ahead of update_player. The ping, sent without it, never reaches the
            // server, so the list has exactly three entries.
            new CSEndlessScore(300).Send(true);
            new CSPing().Send();

            Assert.True(StepUntil(() => Got("endless_score") && Got("update_player")));

            Assert.Equal(new[] { "get_token", "endless_score", "update_player" }, Events());
        }

        [Fact]
        public void RanksFollowTheScoresSent()
        {
            // The other account, with endless score 900, is stored before this client connects,
            // hence the wait for two update_player messages.
            OtherPlayer("{\"endlessScore\":900}");
            var ranks = Listen(typeof(SCGetRank), nameof(SCGetRank.OnRanking));
            Connect();
            Assert.True(StepUntil(() => Got("update_player", 2)));

            // Listen records each OnRanking call's arguments. With 500 against the other player's
            // 900 the result is 1; after sending 1000 it is 0.
            new CSEndlessScore(500).Send();
            new CSGetRank(1, null).Send();
            Assert.True(StepUntil(() => ranks.Count == 1));
            new CSEndlessScore(1000).Send();
            new CSGetRank(1, null).Send();
            Assert.True(StepUntil(() => ranks.Count == 2));

            Assert.Equal(new object[] { 1 }, ranks[0]);
            Assert.Equal(new object[] { 0 }, ranks[1]);
        }

        [Fact]
        public void RepliesThatOnlyLogAreReceived()
        {
            Connect();
            Assert.True(StepUntil(() => Got("update_player")));
            var log = CaptureLog();

            new CSLocalLevelValue(12, 3400).Send();
            new CSEventScore(50, "winter").Send();
            new CSConnectFacebook("fb-1", new List<string> { "fb-2" }).Send();
            new CSFacebookConnect("fb-token", "fb-1", "Ace").Send();
            new CSFacebookFriends("fb-2,fb-3").Send();
            new CSPing().Send();

            // Each of these replies is only logged, so the test waits until the log holds every
            // reply type's name.
            string[] replies = { "SCLocalLevelValue", "SCEventScore", "SC_Connect_Facebook", "SCFacebookConnect", "SCFacebookFriends", "SCPong" };
            Assert.True(StepUntil(() => replies.All(log.ToString().Contains)));
        }

        /// <summary>
        /// Adds an enum and a decimal field to the ping so the serializer's handling of both can be
        /// read off the server's copy.
        /// </summary>
        class CSPingKinds : CSPing { public DayOfWeek day = DayOfWeek.Friday; public decimal price = 2.5m; }

        [Fact]
        public void EnumAndDecimalFieldsAreSentAsTheirValues()
        {
            Connect();
            Assert.True(StepUntil(() => Got("update_player")));
            new CSPingKinds().Send();
            Assert.True(StepUntil(() => Got("ping_")));
            var data = server.Received.Single(m => m.evt == "ping_").data;
            // DayOfWeek.Friday has the value 5, so the enum is sent as its number, and the decimal
            // arrives as 2.5.
            Assert.Equal((5, 2.5m), ((int)data["day"], (decimal)data["price"]));
        }

    }
}
