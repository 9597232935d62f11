/*
 * Reply under the same EVENT_SCORE event as CSEventScore, carrying a score. OnData only writes a
 * log line.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
    public class SCEventScore : LanleFen.SCMessage
    {
        public int score;

        public SCEventScore()
        {

        }

        public override string GetEvent()
        {
            return Events.EVENT_SCORE;
        }

        public override void OnData()
        {
            Debug.Log("SCEventScore");
        }
    }
}
