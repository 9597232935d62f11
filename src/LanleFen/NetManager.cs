using System;
using System.Collections.Generic;
using System.Linq;
using BestHTTP.SocketIO;
using Squadron1943.Network;
using UnityEngine;

namespace LanleFen
{
    /// <summary>
    /// The game's session with the game server. A plain class, not a component: Start opens a
    /// socket to the uri, and every reply class (each concrete SCMessage of the game) is registered
    /// under its event, decoded from the reply and handed its OnData.
    /// </summary>
    public class NetManager
    {
        private static NetManager _instance;

        public static NetManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NetManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Called with each new manager before it opens, to listen on its socket.
        /// </summary>
        public Action<SocketManager> OnStartListening;

        private SocketManager manager;

        /// <summary>
        /// Important messages sent while no session is open; they go right after the next Connect.
        /// </summary>
        private readonly List<KeyValuePair<string, IMessage>> waiting = new List<KeyValuePair<string, IMessage>>();

        public void Start(string uri)
        {
            if (manager != null)
            {
                manager.Close();
            }

            SocketOptions options = new SocketOptions();
            options.AdditionalQueryParams = new Dictionary<string, string>();
            manager = new SocketManager(new Uri(uri), options);
            OnStartListening?.Invoke(manager);

            foreach (Type reply in typeof(NetManager).Assembly.GetTypes().Where(type => type.IsSubclassOf(typeof(SCMessage)) && !type.IsAbstract))
            {
                string evt = ((SCMessage)Activator.CreateInstance(reply)).GetEvent();
                manager.Socket.On(evt, (socket, packet, args) =>
                {
                    SCMessage msg = (SCMessage)Activator.CreateInstance(reply);
                    DictionaryUtils.Decode(msg, (Dictionary<string, object>)args[0]);
                    Debug.Log("Net receive " + evt + ": " + msg);
                    msg.OnData();
                });
            }
            manager.Socket.On(SocketIOEventTypes.Connect, (socket, packet, args) => SendWaiting());
            manager.Open();
        }

        public void Send(string evt, IMessage msg, bool isImportant = false)
        {
            if (manager != null && manager.Socket.IsOpen)
            {
                Debug.Log("Net send " + evt);
                manager.Socket.Emit(evt, DictionaryUtils.encode(msg));
            }
            else if (isImportant)
            {
                Debug.Log("Net wait " + evt + ": no session yet");
                waiting.Add(new KeyValuePair<string, IMessage>(evt, msg));
            }
            else
            {
                Debug.Log("Net drop " + evt + ": no session");
            }
        }

        private void SendWaiting()
        {
            List<KeyValuePair<string, IMessage>> pending = new List<KeyValuePair<string, IMessage>>(waiting);
            waiting.Clear();
            foreach (KeyValuePair<string, IMessage> item in pending)
            {
                Send(item.Key, item.Value);
            }
        }
    }
}
