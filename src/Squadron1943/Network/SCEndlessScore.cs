/*
 * Reply under the same ENDLESS_SCORE event as CSEndlessScore, carrying a score. OnData only writes
 * a log line.
 */
using LanleFen;
using UnityEngine;

namespace Squadron1943.Network
{
    public class SCEndlessScore : LanleFen.SCMessage
    {
        public int score;
        public SCEndlessScore()
        {

        }

        public override string GetEvent()
        {
            return Events.ENDLESS_SCORE;
        }

        public override void OnData()
        {
            Debug.Log("SCEndlessScore");
        }
    }
}
