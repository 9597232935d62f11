/*
 * Opens the game's Socket.IO connection at startup and keeps it across scene loads. Start gives
 * NetManager a callback that stores the SocketManager and hooks the connect, disconnect, error and
 * reconnect events, then starts the manager at uri. On each connect, the socket id and protocol
 * version go into the query parameters and the token handshake begins. A new token is requested
 * when either the token or the code is empty; otherwise the cached pair is validated.
 */
using BestHTTP.SocketIO;
using LanleFen;
using Squadron1943.Network;
using System.Collections.Generic;
using UnityEngine;

public class LanleFenMain : MonoBehaviour
{
    public const string DEFAULT_URI = "http://203.0.113.10:9943/1943/";
   
    /// <summary>
    /// Public, so the Unity Inspector can point it at another server; it defaults to DEFAULT_URI.
    /// </summary>
    public string uri = DEFAULT_URI;

    private SocketManager manager;

    public const string VERSION = "1";

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Use this for initialization
    void Start()
    {
        // Assigned before NetManager.Instance.Start, so the handlers are already in place when the
        // manager is handed over.
        NetManager.Instance.OnStartListening = (manager) =>
        {
            this.manager = manager;
            manager.Socket.On(SocketIOEventTypes.Connect, OnServerConnect);
            manager.Socket.On(SocketIOEventTypes.Disconnect, OnServerDisconnect);
            manager.Socket.On(SocketIOEventTypes.Error, OnError);
            manager.Socket.On("reconnect", OnReconnect);
            manager.Socket.On("reconnecting", OnReconnecting);
            manager.Socket.On("reconnect_attempt", OnReconnectAttempt);
            manager.Socket.On("reconnect_failed", OnReconnectFailed);
        };

        NetManager.Instance.Start(uri);
    }

    private void OnServerConnect(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("Connected");
        string sessionID = socket.Id;
        // Remove comes before Add so that a reconnect replaces the earlier session and version
        // values instead of adding the same key twice.
        manager.Options.AdditionalQueryParams.Remove("session");
        manager.Options.AdditionalQueryParams.Add("session", sessionID);
        manager.Options.AdditionalQueryParams.Remove("version");
        manager.Options.AdditionalQueryParams.Add("version", VERSION);

        if(OnlineCache.Token.Length == 0 || OnlineCache.Code.Length == 0)
        {
            new CSGetToken().Send();
        } else
        {
            new CSValidateToken(OnlineCache.Token,OnlineCache.Code).Send();
        }

    }

    private void OnServerDisconnect(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("Disconnected");
    }

    private void OnError(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("OnError");
    }

    private void OnReconnect(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log("Reconnected");
    }

    private void OnReconnecting(Socket socket, Packet packet, params object[] args)

    {

        Debug.Log("Reconnecting");

    }



    private void OnReconnectAttempt(Socket socket, Packet packet, params object[] args)

    {

        Debug.Log("ReconnectAttempt");

    }



    private void OnReconnectFailed(Socket socket, Packet packet, params object[] args)

    {

        Debug.Log("ReconnectFailed");

    }

}
