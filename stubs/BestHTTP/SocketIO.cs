// Stand-in for BestHTTP's Socket.IO client: plain TCP to the uri's host and port, one JSON object a
// line ({"event": name, "data": ...}). Lines are read on a background thread; callbacks run on the
// main thread, in the Update of a hidden object the manager keeps, so during Engine.Step.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BestHTTP.SocketIO
{
    public enum SocketIOEventTypes { Connect, Disconnect, Error }

    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);

    /// <summary>What BestHTTP hands each callback beside the arguments; nothing here reads it.</summary>
    public sealed class Packet { }

    public sealed class SocketOptions
    {
        /// <summary>Sent nowhere by the stand-in.</summary>
        public Dictionary<string, string> AdditionalQueryParams { get; set; }
    }

    public sealed class SocketManager
    {
        readonly Uri uri;
        TcpClient client;
        StreamWriter writer;
        GameObject pump;
        internal readonly ConcurrentQueue<(string name, object data)> received = new ConcurrentQueue<(string, object)>();

        public Socket Socket { get; }
        public SocketOptions Options { get; }

        public SocketManager(Uri uri, SocketOptions options)
        {
            this.uri = uri;
            Options = options;
            Socket = new Socket(this);
        }

        public void Open()
        {
            pump = new GameObject("SocketManager") { hideFlags = HideFlags.HideAndDontSave };
            UnityEngine.Object.DontDestroyOnLoad(pump);
            pump.AddComponent<Pump>().manager = this;
            client = new TcpClient();
            new Thread(Read) { IsBackground = true }.Start();
        }

        public void Close()
        {
            client?.Close();
            if (pump) UnityEngine.Object.Destroy(pump);
            Socket.IsOpen = false;
        }

        void Read()
        {
            try
            {
                client.Connect(uri.Host, uri.Port);
                var stream = client.GetStream();
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                var lines = new StreamReader(stream, Encoding.UTF8);
                for (string line; (line = lines.ReadLine()) != null;)
                {
                    var message = (JObject)JsonUtility.Parse(line);
                    received.Enqueue(((string)message["event"], Plain(message["data"])));
                }
                received.Enqueue(("disconnect", null));
            }
            catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException)
            {
                // Nothing tries to connect again after an error or a closed stream, unlike
                // BestHTTP, whose manager reconnects by default.
                received.Enqueue(("error", e.Message));
            }
        }

        /// <summary>The shapes a Socket.IO client hands on: dictionaries, lists, long, double, string, bool, null.</summary>
        static object Plain(JToken token) => token switch
        {
            JObject o => o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value)),
            JArray a => a.Select(Plain).ToList(),
            JValue v => v.Value,
            _ => null
        };

        internal void Write(string name, object data)
        {
            lock (this) writer.WriteLine(JsonConvert.SerializeObject(new Dictionary<string, object> { ["event"] = name, ["data"] = data }));
        }

        sealed class Pump : MonoBehaviour
        {
            internal SocketManager manager;

            void Update()
            {
                while (manager.received.TryDequeue(out var message)) manager.Socket.Dispatch(message.name, message.data);
            }

            void OnDestroy() => manager.Close();
        }
    }

    public sealed class Socket
    {
        readonly SocketManager manager;
        readonly Dictionary<string, List<SocketIOCallback>> callbacks = new Dictionary<string, List<SocketIOCallback>>();

        internal Socket(SocketManager manager) { this.manager = manager; }

        public string Id { get; private set; }
        public bool IsOpen { get; internal set; }

        public void On(SocketIOEventTypes type, SocketIOCallback callback) => On(type.ToString().ToLowerInvariant(), callback);

        public void On(string eventName, SocketIOCallback callback)
        {
            if (!callbacks.TryGetValue(eventName, out var list)) callbacks[eventName] = list = new List<SocketIOCallback>();
            list.Add(callback);
        }

        public Socket Emit(string eventName, params object[] args)
        {
            // Only the first argument is sent and any others are dropped, unlike BestHTTP, which
            // sends every argument given to Emit.
            manager.Write(eventName, args.Length > 0 ? args[0] : null);
            return this;
        }

        internal void Dispatch(string eventName, object data)
        {
            if (eventName == "connect")
            {
                Id = (string)((Dictionary<string, object>)data)["sid"];
                IsOpen = true;
            }
            else if (eventName == "disconnect" || eventName == "error") IsOpen = false;
            if (callbacks.TryGetValue(eventName, out var list))
                foreach (SocketIOCallback callback in list.ToList()) callback(this, new Packet(), data);
        }
    }
}
