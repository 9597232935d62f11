using System.Collections.Generic;
using Squadron1943.Network;
using SuperScrollView;
using UnityEngine;

/// <summary>
/// The adapter between one list view and its Ranking rows. Every row reads listRank.
/// </summary>
public class DataLeaderboardSrc : MonoBehaviour
{
    /// <summary>
    /// The rows shown.
    /// </summary>
    public static List<RankInfo> listRank;

    /// <summary>
    /// The last "leaderboard" reply.
    /// </summary>
    public static Leaderboard leaderboardEndlessData;

    public LoopListView2 mLoopListView;

    public int mListItemTotalCount;

    private bool initialized;

    public void SetupScroll(int index, LeaderboardType type = LeaderboardType.Normal)
    {
        if (!initialized)
        {
            initialized = true;
            mLoopListView.InitListView(mListItemTotalCount, OnGetItemByIndex);
        }
        else
        {
            mLoopListView.SetListItemCount(mListItemTotalCount, true);
        }
    }

    private LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem(listView.ItemPrefabDataList[0].mItemPrefab.name);
        item.GetComponent<Ranking>().SetItemData(index);
        return item;
    }
}
