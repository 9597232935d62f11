/*
 * Handles the "pong_" event, which has no payload of its own; OnData just logs it.
 */
using UnityEngine;
using MyOSCMsg = Squadron1943.Network.SCPong;

namespace Squadron1943.Network
{
    public class SCPong : LanleFen.SCMessage
    {
        public override string GetEvent()
        {
            return "pong_";
        }

        public override void OnData()
        {
            Debug.Log("SCPong");
        }
    }
}
