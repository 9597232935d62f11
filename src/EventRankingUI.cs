using System.Collections.Generic;
using Squadron1943.Network;
using UnityEngine;

/// <summary>
/// The event board screen. It shows the board reply that arrives while it exists.
/// </summary>
public class EventRankingUI : MonoBehaviour
{
    /// <summary>
    /// True while the event board is shown.
    /// </summary>
    public static bool FLAG_EVENT_RANKING;

    public static EventRankingUI instance;

    public DataLeaderboardSrc loopListView;
    public GameObject loading;
    public GameObject content;
    public LeaderboardPanelPlayer panelPlayer;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    private void OnEnable()
    {
        FLAG_EVENT_RANKING = true;
    }

    private void OnDisable()
    {
        FLAG_EVENT_RANKING = false;
    }

    public void SetupLeaderboard(RankInfo rankInfo, List<RankInfo> listRank, int scope)
    {
        DataLeaderboardSrc.listRank = listRank;
        loopListView.mListItemTotalCount = listRank.Count;
        loopListView.SetupScroll(scope);
        loading.SetActive(false);
        content.SetActive(true);
        panelPlayer.SetRankInfo(rankInfo);
        panelPlayer.UpdateUI();
    }
}
