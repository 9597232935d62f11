/*
 * Handles the reply on "facebook_connect", which carries a token and a Player; OnData only logs.
 * HAS_CONNECTED_BEFORE names status value 2.
 */
using UnityEngine;
using MyOSCMsg = Squadron1943.Network.SCFacebookConnect;

namespace Squadron1943.Network
{
    public class SCFacebookConnect : LanleFen.SCMessage
    {
        public const int HAS_CONNECTED_BEFORE = 2;

        public string token;
        public Player player;

        public override string GetEvent()
        {
            return "facebook_connect";
        }

        public override void OnData()
        {
            Debug.Log("SCFacebookConnect");
        }
    }
}
