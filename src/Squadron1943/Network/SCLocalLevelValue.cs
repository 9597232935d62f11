/*
 * Handles the "local_level_value" reply, which carries a levelValue; OnData only writes a log line
 * and keeps no copy.
 */
using UnityEngine;
using MyOSCMsg = Squadron1943.Network.SCLocalLevelValue;

namespace Squadron1943.Network
{
    public class SCLocalLevelValue : LanleFen.SCMessage
    {
        public long levelValue;

        public override string GetEvent()
        {
            return "local_level_value";
        }

        public override void OnData()
        {
            Debug.Log("SCLocalLevelValue");
        }
    }
}
