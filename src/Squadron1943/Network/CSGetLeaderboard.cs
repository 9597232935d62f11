/*
 * Request for a leaderboard, identified by integer type and scope codes and an event name.
 * SCGetLeaderboard answers under the same CS_GET_LEADERBOARD event name.
 */
using LanleFen;

namespace Squadron1943.Network
{
    public class CSGetLeaderboard : LanleFen.CSMessage
    {
        public int type;
        public int scope;
        public string eventName;

        public CSGetLeaderboard(int type, int scope, string eventName)
        {
            this.type = type;
            this.scope = scope;
            this.eventName = eventName;
        }

        public override string GetEvent()
        {
            return Events.CS_GET_LEADERBOARD;
        }
    }
}
