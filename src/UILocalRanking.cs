/*
 * Leaderboard panel with a type tab and a scope tab. Enabling it or choosing a tab resets the
 * highlights, shows the loading indicator and reloads. A cached result for the current pair is
 * shown after a short delay; otherwise a request is sent. SetupLeaderboard fills the list view
 * only when its type and scope still match the selected tabs, then caches the result and updates
 * the player's own panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Squadron1943;
using Squadron1943.Network;

public class UILocalRanking : MonoBehaviour {

    /// <summary>
    /// Index of the selected ranking type, used both to light typeButtonLights and as part of the
    /// cache key.
    /// </summary>
    private int type;

    /// <summary>
    /// Selected scope; 2 (SCOPE_FACEBOOK) needs a Facebook id before loading.
    /// </summary>
    private int scope;

    public GameObject[] typeButtonLights;

    public GameObject[] scopeButtonLights;

    //Singleton
    public static UILocalRanking instance;

    public Popup popupUIRegister;

    public DataLeaderboardSrc loopListView;

    public GameObject LoadingRankingLocal;

    public GameObject contentRanking;    
    public ScrollRect scrollRect;

    /// <summary>
    /// Cache of loaded leaderboards, matched by type and scope in GetTempRankInfoWithTypeScope.
    /// </summary>
    private List<TempRankInfo> listTempRankInfo;
    private const int SCOPE_FACEBOOK = 2;
    #region SETUP RANKING

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        type = 0;
        scope = 0;
        UpdateUI();
        ReloadLeaderboard();
    }
    private void Start()
    {
        listTempRankInfo = new List<TempRankInfo>();
    }
    //ReadCache
    public TempRankInfo GetTempRankInfoWithTypeScope(int type, int scope)
    {
        // OnEnable runs before Start on first activation, so the first reload happens while this
        // list is still null, and that case must count as a cache miss.
        if(listTempRankInfo != null)
        {
            for(int i = 0; i < listTempRankInfo.Count; i++)
            {
                if(listTempRankInfo[i].type == type && listTempRankInfo[i].scope == scope)
                {
                    return listTempRankInfo[i];
                }
            }
        }
        return null;
    }

    //Event
    public void ChooseScopeRanking(int st)
    {
        scope = st;
        UpdateUI();
        ReloadLeaderboard();
    }

    public void ChooseTypeRanking(int st)
    {
        type = st;
        UpdateUI();
        ReloadLeaderboard();
    }

    private void UpdateUI()
    {
        UpdateUITypeRanking(type);
        UpdateUIScopeRanking(scope);
        // reset data
        LoadingRankingLocal.SetActive(true);
        contentRanking.SetActive(false);
    }

    private void UpdateUITypeRanking(int st)
    {
        // Lights only the button whose index equals st; an out-of-range st leaves all of them
        // unlit.
        for (int i = 0;i< typeButtonLights.Length; i++)
        {
            typeButtonLights[i].SetActive(i == st);
        }
    }

    private void UpdateUIScopeRanking(int st)
    {
        for (int i = 0; i < scopeButtonLights.Length; i++)
        {
            scopeButtonLights[i].SetActive(i == st);
        }
    }

    public void ReloadLeaderboard()
    {
        if (scope == SCOPE_FACEBOOK)
        {
            // Without a Facebook id the register popup opens and nothing is loaded, so the loading
            // indicator set by UpdateUI stays shown.
            if (AccountManager.Instance.FbId == null || string.IsNullOrEmpty(AccountManager.Instance.FbId) == true)
            {
                ZUIManager.Instance.OpenPopup(popupUIRegister);
            }
            else
            {
                GetLeaderboard();
            }
        }
        else
        {
            GetLeaderboard();
        }
    }

    public void GetLeaderboard()
    {
        TempRankInfo tempRankInfo = GetTempRankInfoWithTypeScope(type, scope);
        if (tempRankInfo == null)
        {
            string eventName = null;
            new CSGetLeaderboard(type, scope , eventName).Send(false);
        }
        else
        {
            // Unity cannot start a coroutine on an inactive object, so a cached result is only
            // shown while the panel is active.
            if (this.gameObject.activeInHierarchy == true)
            {
                StartCoroutine(DelayTimeBeforeSetupCache(tempRankInfo));
            }
        }
    }

    /// <summary>
    /// Passes the cached pair's own type and scope, so a tab change during the 0.1 s drops the
    /// cached data in SetupLeaderboard's filter check.
    /// </summary>
    IEnumerator DelayTimeBeforeSetupCache(TempRankInfo tempRankInfo)
    {
        yield return new WaitForSeconds(0.1f);
        SetupLeaderboard(tempRankInfo.rankInfo, tempRankInfo.listRankInfo, tempRankInfo.type, tempRankInfo.scope);
    }

    public void SetupLeaderboard(RankInfo rankInfo, List<RankInfo> listRank, int type, int scope)
	{
        // Results for a pair that is no longer selected are dropped, so a late response cannot
        // overwrite the current tab.
        if (this.type == type && this.scope == scope)
        {
            DataLeaderboardSrc.listRank = listRank;

            contentRanking.SetActive(true);
            LoadingRankingLocal.SetActive(false);
            loopListView.mListItemTotalCount = listRank.Count;
            loopListView.mLoopListView.RefreshAllShownItemWithFirstIndex(0);
           
            // 1 is the top of the scroll range, so a new list always opens at its first entry.
            scrollRect.verticalNormalizedPosition = 1;

            loopListView.SetupScroll(type, LeaderboardType.Normal);

            listTempRankInfo.Add(new TempRankInfo(rankInfo, listRank, type, scope));

            SetupPanelPlayer(rankInfo);
        }
    }

    #endregion
    // Panel player
    private void SetupPanelPlayer(RankInfo rankInfo)
    {
        if (LeaderboardPanelPlayer.instance != null)
        {
            LeaderboardPanelPlayer.instance.SetRankInfo(rankInfo);
            LeaderboardPanelPlayer.instance.UpdateUI();
        }
    }
}

public class TempRankInfo
{
    public RankInfo rankInfo;
    public List<RankInfo> listRankInfo;

    public int type;
    public int scope;

    public TempRankInfo(RankInfo rankInfo, List<RankInfo> listRankInfo, int type, int scope)
    {
        this.rankInfo = rankInfo;
        this.listRankInfo = listRankInfo;

        this.type = type;
        this.scope = scope;
    }

    public int GetIndexByTypeScope()
    {
        return (scope + 1) * type + type;
    }
}
