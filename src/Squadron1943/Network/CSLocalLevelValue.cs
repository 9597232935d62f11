/*
 * Sends a level value, held as a long, together with a score on the "local_level_value" event that
 * SCLocalLevelValue also uses.
 */
using UnityEngine;

namespace Squadron1943.Network
{
    public class CSLocalLevelValue : LanleFen.CSMessage
    {
        public long levelValue;
        public int score;

        public CSLocalLevelValue(long levelValue, int score)
        {
            this.levelValue = levelValue;
            this.score = score;
        }

        public override string GetEvent()
        {
            return "local_level_value";
        }

    }
}
