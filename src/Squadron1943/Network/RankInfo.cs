/*
 * One leaderboard entry: player identity, level and medal as strings, rank, score, country and
 * owned aircraft.
 */
using System;
using System.Collections.Generic;

namespace Squadron1943.Network
{
    [Serializable]
    public class RankInfo
    {
        public int code;
        public string fbId;
        public string name;
        public string level;
        public string medal;
        public int rank;
        public int score;
        public string country;
        public List<PlayerAircraft> ownedAircrafts;
    }
}
