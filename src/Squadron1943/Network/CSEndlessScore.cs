/*
 * Request carrying a single score, sent under the Events.ENDLESS_SCORE event name.
 */
using LanleFen;

namespace Squadron1943.Network
{
    public class CSEndlessScore : LanleFen.CSMessage
    {
        public int score;

        public CSEndlessScore(int score)
        {
            this.score = score;
        }

        public override string GetEvent()
        {
            return Events.ENDLESS_SCORE;
        }
    }
}
