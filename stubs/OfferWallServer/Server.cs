// Stand-in for the offer-wall and cross-promotion web server: an HttpListener on 127.0.0.1 that keeps,
// in memory only, one offer wall per device and game package, built from a seeded catalogue of two
// partner apps, and serves the cross-promotion catalogue and its images (small generated PNGs). The
// JSON keys are the field names of the game's classes (RequesterInfo, OfferWallInfo, AppInfoRequest,
// MissionInfoRequest, CreateOfferWallSuccess, ResultWhenPostOrPut; ItemContainer's catalogue keys).
// Paths are matched by their end, so the base address may carry a path of its own:
//   GET  offerwall?deviceId=&gamePackage=        RequesterInfo, code 200 with the wall, or 404
//   POST offerwall  (an OfferWallInfo)           CreateOfferWallSuccess
//   PUT  offerwall/missions/{code}/complete      ResultWhenPostOrPut (deviceId, gamePackage in the
//   PUT  offerwall/missions/{code}/claim           query, or in a JSON body)
//   GET  crosspromotion.json                     Version 2, three icon items, one fullscreen item
//   GET  images/{name}.png                       a 2x2 PNG
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OfferWallServer
{
    public sealed class Server : IDisposable
    {
        sealed record Mission(string Code, string Name, string Command, string Reward, string RewardKind, bool Finished = false);
        sealed record App(string Package, string Name, string Avatar, Mission[] Missions);

        sealed class Wall
        {
            public string id, deviceId, gamePackage, installedFromPackage;
            public readonly HashSet<string> finished = new HashSet<string>(), claimed = new HashSet<string>();
        }

        static readonly App[] Catalogue =
        {
            new App("com.partner.one", "Partner One", "app1", new[]
            {
                new Mission("a1m1", "Install Partner One", "install", "50", "Gem", Finished: true),
                new Mission("a1m2", "Reach level 5 in Partner One", "level:5", "10", "Star"),
            }),
            new App("com.partner.two", "Partner Two", "app2", new[]
            {
                new Mission("a2m1", "Install Partner Two", "install", "100", "Gem"),
                new Mission("a2m2", "Play Partner Two on 3 days", "days:3", "20", "Star"),
                new Mission("a2m3", "Win 10 battles in Partner Two", "wins:10", "200", "Gem"),
            }),
        };

        static readonly Mission[] AllMissions = Catalogue.SelectMany(a => a.Missions).ToArray();

        /// <summary>Cross-promotion items: name, package, image, priority; the first three are icons, the last fullscreen.</summary>
        static readonly (string name, string id, string image, int priority)[] Promoted =
        {
            ("Partner One", "com.partner.one", "icon1", 3),
            ("Partner Two", "com.partner.two", "icon2", 2),
            ("Partner Three", "com.partner.three", "icon3", 1),
            ("Partner Two", "com.partner.two", "fullscreen1", 1),
        };

        static readonly Dictionary<string, byte[]> Images = new Dictionary<string, byte[]>
        {
            ["app1"] = Png(220, 60, 60), ["app2"] = Png(60, 120, 220),
            ["icon1"] = Png(240, 200, 40), ["icon2"] = Png(60, 200, 90), ["icon3"] = Png(160, 70, 200),
            ["fullscreen1"] = Png(30, 30, 30),
        };

        readonly HttpListener listener = new HttpListener();
        readonly List<Wall> walls = new List<Wall>();
        readonly ConcurrentDictionary<string, int> requests = new ConcurrentDictionary<string, int>();
        readonly List<(string action, string code)> missionPuts = new List<(string, string)>();
        int nextWall = 1, stopped;

        public int Port { get; }

        /// <summary>http://127.0.0.1:{Port}/</summary>
        public string BaseUrl => "http://127.0.0.1:" + Port + "/";

        public int Gets => CountMethod("GET");
        public int Posts => CountMethod("POST");
        public int Puts => CountMethod("PUT");

        /// <summary>The mission PUTs received, in order: ("complete" or "claim", mission code).</summary>
        public List<(string action, string code)> MissionPuts { get { lock (walls) return missionPuts.ToList(); } }

        /// <summary>Starts listening; port 0 takes a free one (read it from Port).</summary>
        public Server(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int tried = port != 0 ? port : FreePort();
                listener.Prefixes.Clear();
                listener.Prefixes.Add("http://127.0.0.1:" + tried + "/");
                try
                {
                    listener.Start();
                    Port = tried;
                    break;
                }
                catch (HttpListenerException) when (port == 0 && attempt < 20) { }
            }
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (Interlocked.Exchange(ref stopped, 1) == 1) return;
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        public void Dispose() => Stop();

        public bool HasWall(string deviceId, string gamePackage) { lock (walls) return Find(deviceId, gamePackage) != null; }
        public bool IsFinished(string deviceId, string gamePackage, string code) { lock (walls) return Find(deviceId, gamePackage)?.finished.Contains(code) == true; }
        public bool IsClaimed(string deviceId, string gamePackage, string code) { lock (walls) return Find(deviceId, gamePackage)?.claimed.Contains(code) == true; }

        int CountMethod(string method) => requests.Where(kv => kv.Key.StartsWith(method + " ")).Sum(kv => kv.Value);

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void Accept()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            string method = request.HttpMethod.ToUpperInvariant(), path = request.Url.AbsolutePath;
            try
            {
                requests.AddOrUpdate(method + " " + path, 1, (_, n) => n + 1);
                string body;
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                int status;
                byte[] bytes;
                string type = "application/json; charset=utf-8";
                string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
                string last = parts.Length > 0 ? parts[^1] : "";
                if (method == "GET" && parts.Length >= 2 && parts[^2] == "images" && last.EndsWith(".png")
                    && Images.TryGetValue(last[..^4], out bytes))
                {
                    status = 200;
                    type = "image/png";
                }
                else
                {
                    JObject reply;
                    lock (walls)
                    {
                        try { (status, reply) = Route(method, parts, request.QueryString, body); }
                        catch (JsonException) { (status, reply) = (400, Result(400, "the body is not JSON")); }
                    }
                    string json = reply.ToString(Formatting.None);
                    Console.WriteLine(method + " " + request.Url.PathAndQuery + (body.Length > 0 ? " " + body : "") + " -> " + status + " " + json);
                    bytes = Encoding.UTF8.GetBytes(json);
                }
                response.StatusCode = status;
                response.ContentType = type;
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                try { response.Abort(); } catch (Exception) { }
            }
        }

        (int, JObject) Route(string method, string[] parts, NameValueCollection query, string body)
        {
            string last = parts.Length > 0 ? parts[^1] : "";
            if (method == "GET" && last == "crosspromotion.json")
                return (200, CrossPromotion());
            if (last == "offerwall" && method == "GET")
                return GetWall(query["deviceId"] ?? "", query["gamePackage"] ?? "");
            if (last == "offerwall" && method == "POST")
                return CreateWall(Parse(body), query);
            if (method == "PUT" && parts.Length >= 4 && parts[^4] == "offerwall" && parts[^3] == "missions" && (last == "complete" || last == "claim"))
                return PutMission(last, parts[^2], Parse(body), query);
            return (404, Result(404, "no such address"));
        }

        static JObject Parse(string body) =>
            string.IsNullOrWhiteSpace(body) ? new JObject() : JToken.Parse(body) as JObject ?? throw new JsonReaderException("not an object");

        /// <summary>A field from the query, else from the JSON body, else "".</summary>
        static string Field(NameValueCollection query, JObject body, string name) =>
            !string.IsNullOrEmpty(query[name]) ? query[name] : (string)body[name] ?? "";

        Wall Find(string deviceId, string gamePackage) =>
            walls.Find(w => w.deviceId == deviceId && w.gamePackage == gamePackage);

        (int, JObject) GetWall(string deviceId, string gamePackage)
        {
            Wall wall = Find(deviceId, gamePackage);
            if (wall == null)
                return (404, new JObject { ["status"] = "error", ["code"] = 404, ["message"] = "no offer wall for this device and game", ["data"] = null });
            return (200, new JObject { ["status"] = "success", ["code"] = 200, ["message"] = "OK", ["data"] = WallJson(wall) });
        }

        (int, JObject) CreateWall(JObject body, NameValueCollection query)
        {
            string deviceId = Field(query, body, "deviceId"), gamePackage = Field(query, body, "gamePackage");
            if (deviceId == "")
                return (400, Result(400, "deviceId is missing"));
            Wall wall = Find(deviceId, gamePackage);
            bool created = wall == null;
            if (created)
            {
                string source = Field(query, body, "installedFromPackage");
                wall = new Wall { id = "wall" + nextWall++, deviceId = deviceId, gamePackage = gamePackage, installedFromPackage = source == "" ? "google-play" : source };
                wall.finished.UnionWith(AllMissions.Where(m => m.Finished).Select(m => m.Code));
                walls.Add(wall);
            }
            return (200, new JObject
            {
                ["status"] = "success",
                ["code"] = 200,
                ["message"] = created ? "offer wall created" : "offer wall already exists",
                ["data"] = new JObject
                {
                    ["id"] = wall.id,
                    ["deviceId"] = wall.deviceId,
                    ["gamePackage"] = wall.gamePackage,
                    ["sourceInstalled"] = wall.installedFromPackage,
                    // Positions (0-based, catalogue order) of the finished and of the claimed missions.
                    ["itemsFinished"] = Positions(wall.finished),
                    ["itemsClaimed"] = Positions(wall.claimed),
                }
            });
        }

        static JArray Positions(HashSet<string> codes) =>
            new JArray(AllMissions.Select((m, i) => (m, i)).Where(p => codes.Contains(p.m.Code)).Select(p => p.i));

        /// <summary>Complete marks the mission finished on the device's walls (of the game package if one
        /// is given); claim marks it claimed if finished and not yet claimed, else code 400.</summary>
        (int, JObject) PutMission(string action, string code, JObject body, NameValueCollection query)
        {
            missionPuts.Add((action, code));
            string deviceId = Field(query, body, "deviceId"), gamePackage = Field(query, body, "gamePackage");
            if (!AllMissions.Any(m => m.Code == code))
                return (404, Result(404, "no mission " + code));
            var mine = walls.Where(w => w.deviceId == deviceId && (gamePackage == "" || w.gamePackage == gamePackage)).ToList();
            if (mine.Count == 0)
                return (404, Result(404, "no offer wall for this device and game"));
            if (action == "complete")
            {
                mine.ForEach(w => w.finished.Add(code));
                return (200, Result(200, "mission " + code + " finished"));
            }
            Wall claimable = mine.Find(w => w.finished.Contains(code) && !w.claimed.Contains(code));
            if (claimable == null)
                return (400, Result(400, mine.Any(w => w.claimed.Contains(code)) ? "mission " + code + " already claimed" : "mission " + code + " not finished"));
            claimable.claimed.Add(code);
            return (200, Result(200, "mission " + code + " claimed"));
        }

        static JObject Result(int code, string message) =>
            new JObject { ["status"] = code == 200 ? "success" : "error", ["code"] = code, ["message"] = message };

        JObject WallJson(Wall wall) => new JObject
        {
            ["id"] = wall.id,
            ["deviceId"] = wall.deviceId,
            ["gamePackage"] = wall.gamePackage,
            ["installedFromPackage"] = wall.installedFromPackage,
            ["adsGames"] = new JArray(Catalogue.Select(app => new JObject
            {
                ["package"] = app.Package,
                ["name"] = app.Name,
                ["avatarUrl"] = BaseUrl + "images/" + app.Avatar + ".png",
                ["invisibled"] = false,
                ["missions"] = new JArray(app.Missions.Select(m => new JObject
                {
                    ["code"] = m.Code,
                    ["name"] = m.Name,
                    ["command"] = m.Command,
                    ["reward"] = m.Reward,
                    ["finished"] = wall.finished.Contains(m.Code),
                    ["claimed"] = wall.claimed.Contains(m.Code),
                    ["rewardKind"] = m.RewardKind,
                })),
            })),
        };

        JObject CrossPromotion()
        {
            JObject Item((string name, string id, string image, int priority) p) => new JObject
            {
                ["Name"] = p.name, ["Id"] = p.id, ["Link"] = "", ["ImageURL"] = BaseUrl + "images/" + p.image + ".png", ["Priority"] = p.priority,
            };
            return new JObject
            {
                ["Version"] = 2,
                ["Icon-Android"] = new JArray(Promoted.Take(3).Select(Item)),
                ["Fullscreen-Android"] = new JArray(Promoted.Skip(3).Select(Item)),
            };
        }

        /// <summary>A 2x2 RGB PNG of one colour.</summary>
        static byte[] Png(byte r, byte g, byte b)
        {
            byte[] raw = new byte[2 * 7];
            for (int row = 0; row < 2; row++)
                for (int x = 0; x < 2; x++)
                {
                    raw[row * 7 + 1 + x * 3] = r;
                    raw[row * 7 + 2 + x * 3] = g;
                    raw[row * 7 + 3 + x * 3] = b;
                }
            var compressed = new MemoryStream();
            using (var z = new ZLibStream(compressed, CompressionLevel.Optimal, leaveOpen: true)) z.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, 2, 0, 0, 0, 2, 8, 2, 0, 0, 0 });
            Chunk(png, "IDAT", compressed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(BigEndian((uint)data.Length));
            s.Write(typed);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in typed)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(BigEndian(crc ^ 0xFFFFFFFF));
        }

        static byte[] BigEndian(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
    }
}
