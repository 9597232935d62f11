/*
 * Asks for a leaderboard of a given type, optionally with a player name; SCLeaderboard handles the
 * same "leaderboard" event.
 */
using UnityEngine;

namespace Squadron1943.Network
{
    public class CSLeaderboard : LanleFen.CSMessage
    {
        public int type;
        public string name;

        public CSLeaderboard(int type)
        {
            this.type = type;
        }

        public CSLeaderboard(int type, string name)
        {
            this.type = type;
            this.name = name;
        }

        public override string GetEvent()
        {
            return "leaderboard";
        }
    }
}
