/*
 * Applies a received leaderboard. The data is stored in DataLeaderboardSrc and then fills the
 * ShowRankingEndLess scroll lists. The event-ranking flag picks the target: the normal view (lists
 * 0 and 1) or the event view (list 2). Both paths end by showing content sized to the number of
 * top-ranked players.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenveZa;
using MyOSCMsg = Squadron1943.Network.SCLeaderboard;

namespace Squadron1943.Network
{
    public class SCLeaderboard : LanleFen.SCMessage
    {
        public Leaderboard leaderboard;

        public override string GetEvent()
        {
            return "leaderboard";
        }

        public override void OnData()
        {
            DataLeaderboardSrc.leaderboardEndlessData = leaderboard;
            // Normal ranking hides both loading indicators and sizes lists 0 and 1 to the
            // topRanking count before SetupScroll builds them; 50 entries give 50 items in each
            // list.
            if (!EventRankingUI.FLAG_EVENT_RANKING)
            {
                SgkSingleton<ShowRankingEndLess>.Instance.Loading.SetActive(false);
                SgkSingleton<ShowRankingEndLess>.Instance.LoadingRankingLocal.SetActive(false);
                SgkSingleton<ShowRankingEndLess>.Instance.mLoopListView[0].mListItemTotalCount = leaderboard.topRanking.Count;
                SgkSingleton<ShowRankingEndLess>.Instance.mLoopListView[1].mListItemTotalCount = leaderboard.topRanking.Count;
                SgkSingleton<ShowRankingEndLess>.Instance.mLoopListView[0].SetupScroll(0);
                SgkSingleton<ShowRankingEndLess>.Instance.mLoopListView[1].SetupScroll(1);
            }
            else
            {
                SgkSingleton<ShowRankingEndLess>.Instance.LoadingEvent.SetActive(false);
                SgkSingleton<ShowRankingEndLess>.Instance.mLoopListView[2].mListItemTotalCount = leaderboard.topRanking.Count;
                SgkSingleton<ShowRankingEndLess>.Instance.mLoopListView[2].SetupScroll(2);
            }
            SgkSingleton<ShowRankingEndLess>.Instance.ShowContentLeaderboard(leaderboard.topRanking.Count);
        }
    }

  /// <summary>
  /// Payload shape: the board type, a single player and the top list.
  /// </summary>
  public class Leaderboard
    {
        public int type;
        public Player player;
        public List<Player> topRanking;
    }
}
