/*
 * Handles the get_token reply. It caches the returned token and code in OnlineCache, so the next
 * connect validates them instead of requesting new ones. It then sends the current player with
 * CSUpdatePlayer.
 */
using UnityEngine;
using MyOSCMsg = Squadron1943.Network.SCGetToken;

namespace Squadron1943.Network
{
    public class SCGetToken : LanleFen.SCMessage
    {
        public string token;
        public string code;

        public override string GetEvent()
        {
            return "get_token";
        }

        public override void OnData()
        {
            OnlineCache.Token = token;
            OnlineCache.Code = code;
            Debug.Log("SCGetToken");
            new CSUpdatePlayer(Player.GetCurPlayer()).Send();
        }
    }
}
