/*
 * Reply under the same event name as the Facebook connect request. It has only the base fields,
 * and OnData only logs.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
    public class SCConnectFacebook : LanleFen.SCMessage
    {
        public SCConnectFacebook()
        {

        }

        public override string GetEvent()
        {
            return Events.CS_CONNECT_FACEBOOK;
        }

        public override void OnData()
        {
            Debug.Log("SC_Connect_Facebook");
        }
    }
}
