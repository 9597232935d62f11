/*
 * Reply to a leaderboard request, sharing its CS_GET_LEADERBOARD event name. It carries all rows,
 * one separate RankInfo, and the type and scope codes.
 */
using LanleFen;
using System.Collections.Generic;

namespace Squadron1943.Network
{
    public class SCGetLeaderboard : LanleFen.SCMessage
    {
        public List<RankInfo> rankInfos;
        public RankInfo rankInfo;
        public int type;
        public int scope;

        public SCGetLeaderboard()
        {

        }

        public override string GetEvent()
        {
            return Events.CS_GET_LEADERBOARD;
        }

        /// <summary>
        /// Hands the data to each ranking screen whose static instance is set, to both if both
        /// exist; EventRankingUI receives no type.
        /// </summary>
        public override void OnData()
        {
            if (UILocalRanking.instance != null)
            {
                UILocalRanking.instance.SetupLeaderboard(rankInfo, rankInfos, type, scope);
            }
            if (EventRankingUI.instance != null)
            {
                EventRankingUI.instance.SetupLeaderboard(rankInfo, rankInfos, scope);
            }
        }
    }
}
