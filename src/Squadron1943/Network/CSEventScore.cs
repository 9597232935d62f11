/*
 * Request carrying a score and an event name. The constructor's eventName argument is stored in
 * the field called name.
 */
using LanleFen;

namespace Squadron1943.Network
{
    public class CSEventScore : LanleFen.CSMessage
    {
        public int score;
        public string name;

        public CSEventScore(int score, string eventName)
        {
            this.score = score;
            this.name = eventName;
        }

        public override string GetEvent()
        {
            return Events.EVENT_SCORE;
        }
    }
}
