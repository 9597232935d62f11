/*
 * Client message carrying a Facebook access token, user id and display name on the
 * "facebook_connect" event; SCFacebookConnect handles the same event name.
 */
using UnityEngine;
using MyOSCMsg = Squadron1943.Network.CSFacebookConnect;

namespace Squadron1943.Network
{
    public class CSFacebookConnect : LanleFen.CSMessage
    {
        public string facebookToken;
        public string facebookId;
        public string name;

        public CSFacebookConnect(string facebookToken, string facebookId, string name)
        {
            this.facebookToken = facebookToken;
            this.facebookId = facebookId;
            this.name = name;
        }

        public override string GetEvent()
        {
            return "facebook_connect";
        }
    }
}
