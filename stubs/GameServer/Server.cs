// Stand-in for the game's server: listens on 127.0.0.1, one JSON object a line, and answers each
// request with the reply the game listens on, built from what it was sent. It keeps accounts (code,
// token, the last player object sent, name, Facebook id and friends, best score per event) and the
// account each connection is bound to, in memory only. It does not know the game: the player object
// is kept as sent and read by field name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed class Server
    {
        sealed class Account
        {
            public int code;
            public string token, name, fbId = "";
            public JObject player = new JObject();
            public List<string> friends = new List<string>();
            public readonly Dictionary<string, int> eventScores = new Dictionary<string, int>();
        }

        sealed class Connection
        {
            public TcpClient client;
            public StreamWriter writer;
            public Account account;
        }

        static readonly string[] BoardFields = { "score", "endlessScore", "interceptScore" };

        readonly TcpListener listener;
        readonly List<Account> accounts = new List<Account>();
        readonly List<Connection> connections = new List<Connection>();
        readonly List<(string evt, JObject data)> received = new List<(string, JObject)>();
        int nextCode = 100001;

        public int Port { get; }

        /// <summary>The requests received so far, in order.</summary>
        public List<(string evt, JObject data)> Received { get { lock (this) return received.ToList(); } }

        /// <summary>Starts listening; port 0 takes a free one (read it from Port).</summary>
        public Server(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            lock (this) connections.ForEach(c => c.client.Close());
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
        }

        void Serve(TcpClient client)
        {
            var c = new Connection { client = client, writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true } };
            try
            {
                lock (this)
                {
                    connections.Add(c);
                    Send(c, "connect", new JObject { ["sid"] = Guid.NewGuid().ToString("N") });
                }
                var lines = new StreamReader(client.GetStream(), Encoding.UTF8);
                for (string line; (line = lines.ReadLine()) != null;)
                {
                    using var reader = new JsonTextReader(new StringReader(line)) { DateParseHandling = DateParseHandling.None };
                    var message = JObject.Load(reader);
                    string evt = (string)message["event"];
                    var data = message["data"] as JObject ?? new JObject();
                    lock (this)
                    {
                        Console.WriteLine("in  " + line);
                        received.Add((evt, data));
                        Handle(c, evt, data);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (this) connections.Remove(c);
        }

        void Send(Connection c, string evt, JObject data)
        {
            string line = new JObject { ["event"] = evt, ["data"] = data }.ToString(Formatting.None);
            Console.WriteLine("out " + line);
            c.writer.WriteLine(line);
        }

        void Reply(Connection c, string evt, JObject data, int status = 0)
        {
            data["status"] = status;
            data["message"] = status == 0 ? "Success" : "Error";
            data["timeServer"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Send(c, evt, data);
        }

        void Handle(Connection c, string evt, JObject data)
        {
            Account me = c.account;
            switch (evt)
            {
                case "ping_":
                    Reply(c, "pong_", new JObject());
                    return;
                case "get_token":
                    me = c.account = new Account { code = nextCode++, token = Guid.NewGuid().ToString("N") };
                    accounts.Add(me);
                    Reply(c, evt, new JObject { ["token"] = me.token, ["code"] = me.code.ToString() });
                    return;
                case "validate_token":
                    Account known = accounts.Find(a => a.code.ToString() == (string)data["code"] && a.token == (string)data["token"]);
                    if (known != null) c.account = known;
                    Reply(c, evt, new JObject(), known != null ? 0 : 2);
                    return;
                case "update_player":
                    if (me != null) me.player = data["player"] as JObject ?? new JObject();
                    return;
            }
            if (me == null)
            {
                Reply(c, evt, evt == "cs_get_leaderboard" ? new JObject { ["rankInfos"] = new JArray() } : new JObject(), 1);
                return;
            }
            switch (evt)
            {
                case "local_level_value":
                    Keep(me.player, "score", (int)data["score"]);
                    Reply(c, evt, new JObject { ["levelValue"] = data["levelValue"] });
                    break;
                case "endless_score":
                    Reply(c, evt, new JObject { ["score"] = Keep(me.player, "endlessScore", (int)data["score"]) });
                    break;
                case "event_score":
                    string name = (string)data["name"] ?? "";
                    me.eventScores[name] = Math.Max(me.eventScores.GetValueOrDefault(name), (int)data["score"]);
                    Reply(c, evt, new JObject { ["score"] = me.eventScores[name] });
                    break;
                case "get_rank":
                    Reply(c, evt, new JObject { ["rank"] = Board(accounts, (int)data["type"], (string)data["name"]).IndexOf(me) });
                    break;
                case "cs_get_leaderboard":
                    int type = (int)data["type"], scope = (int)data["scope"];
                    string eventName = (string)data["eventName"];
                    var among = scope == 2 ? accounts.Where(a => a == me || a.fbId != "" && me.friends.Contains(a.fbId)) : accounts;
                    var board = Board(among, type, eventName);
                    Reply(c, evt, new JObject
                    {
                        ["type"] = type,
                        ["scope"] = scope,
                        ["rankInfos"] = new JArray(board.Take(100).Select((a, rank) => Row(a, rank, type, eventName))),
                        ["rankInfo"] = Row(me, board.IndexOf(me), type, eventName)
                    });
                    break;
                case "leaderboard":
                    var top = Board(accounts, (int)data["type"], (string)data["name"]).Take(100).Select(a => a.player);
                    Reply(c, evt, new JObject { ["leaderboard"] = new JObject { ["type"] = data["type"], ["player"] = me.player, ["topRanking"] = new JArray(top) } });
                    break;
                case "cs_connect_facebook":
                    me.fbId = (string)data["fbId"] ?? "";
                    me.friends = data["friends"]?.ToObject<List<string>>() ?? new List<string>();
                    Reply(c, evt, new JObject());
                    break;
                case "facebook_connect":
                    string fbId = (string)data["facebookId"] ?? "";
                    Account holder = accounts.Find(a => a != me && fbId != "" && a.fbId == fbId);
                    if (holder == null)
                    {
                        me.fbId = fbId;
                        me.name = (string)data["name"] ?? me.name;
                    }
                    Account linked = holder ?? me;
                    Reply(c, evt, new JObject { ["token"] = linked.token, ["player"] = linked.player }, holder == null ? 0 : 2);
                    break;
                case "facebook_friends":
                    me.friends = ((string)data["facebookIds"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
                    Reply(c, evt, new JObject());
                    break;
            }
        }

        /// <summary>Keeps the higher of the stored and the sent value in the player object.</summary>
        static int Keep(JObject player, string field, int value)
        {
            int kept = Math.Max((int?)player[field] ?? 0, value);
            player[field] = kept;
            return kept;
        }

        /// <summary>Type 0 ranks the local score, 1 the endless score, 2 the intercept score; an event name ranks that event.</summary>
        static int Score(Account a, int type, string eventName) =>
            string.IsNullOrEmpty(eventName) ? (int?)a.player[BoardFields[type]] ?? 0 : a.eventScores.GetValueOrDefault(eventName);

        static List<Account> Board(IEnumerable<Account> among, int type, string eventName) =>
            among.OrderByDescending(a => Score(a, type, eventName)).ThenBy(a => a.code).ToList();

        static JObject Row(Account a, int rank, int type, string eventName) => new JObject
        {
            ["code"] = a.code,
            ["fbId"] = a.fbId,
            ["name"] = a.name ?? "Player " + a.code,
            ["level"] = "",
            ["medal"] = ((int?)a.player["totalMedal"] ?? 0).ToString(),
            ["rank"] = rank,
            ["score"] = Score(a, type, eventName),
            ["country"] = "",
            ["ownedAircrafts"] = new JArray()
        };
    }
}
