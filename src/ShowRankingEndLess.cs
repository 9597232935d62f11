/*
 * Fills three leaderboard scroll views (endless, local and event), each driven by mLoopListView at
 * index 0, 1 or 2. EventRankingUI.FLAG_EVENT_RANKING chooses between the first two views and the
 * event view. ShowContentLeaderboard resets each chosen view that is active to its first item and
 * sets its item count, then after 0.1 s scrolls it to the top and shows its content. ShowProfile
 * stores the tapped entry's index in ProfileRankinkItem.stItem and opens the profile popup 0.03 s
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

public class ShowRankingEndLess : SgkSingleton<ShowRankingEndLess>
{
    [Space(5f)]
    public ScrollRect scrollEndless;
    public GameObject contentEndless;
    public GameObject Loading;
    
    [Space(5f)]
    public ScrollRect scrollLocal;
    public GameObject contentLocal;
    public GameObject LoadingRankingLocal;

    [Space(5f)]
    public ScrollRect scrollEvent;
    public GameObject contentEvent;
    public GameObject LoadingEvent;

    [Space(10f)]
    public Popup PopUpProfileRaninkItem;

    #region private
    /// <summary>
    /// One cached WaitForSeconds is reused by every call instead of allocating a new one.
    /// </summary>
    WaitForSeconds delayShowContent = new WaitForSeconds(0.1f);


    #endregion
    public DataLeaderboardSrc[] mLoopListView;

    #region Onclikc
    public void ShowProfile(int st)
    {
        ProfileRankinkItem.stItem = st;
        this.Delay(0.03f, () => ZUIManager.Instance.OpenPopup(PopUpProfileRaninkItem));
    }
    #endregion
    #region Methods

    public void ShowContentLeaderboard(int count)
    {
        StartCoroutine(DelayShowContentLeaderboard(count));
       
    }
    IEnumerator DelayShowContentLeaderboard(int count)
    {
        if (!EventRankingUI.FLAG_EVENT_RANKING)
        {
            // Inactive views are skipped in both phases, so only lists currently on screen are
            // rebuilt.
            if (scrollEndless.gameObject.activeSelf)
            {
                mLoopListView[0].mLoopListView.RefreshAllShownItemWithFirstIndex(0);
                mLoopListView[0].mLoopListView.SetListItemCount(count, true);
            }

            if (scrollLocal.gameObject.activeSelf)
            {
                mLoopListView[1].mLoopListView.RefreshAllShownItemWithFirstIndex(0);
                mLoopListView[1].mLoopListView.SetListItemCount(count, true);
            }
        }
        else
        {
            if (scrollEvent.gameObject.activeSelf)
            {
                mLoopListView[2].mLoopListView.RefreshAllShownItemWithFirstIndex(0);
                mLoopListView[2].mLoopListView.SetListItemCount(count, true);
            }
        }

        yield return delayShowContent;
        if(!EventRankingUI.FLAG_EVENT_RANKING)
		{
            if (scrollEndless.gameObject.activeSelf)
            {
                // A normalized vertical position of 1 is the top of the ScrollRect.
                scrollEndless.verticalNormalizedPosition = 1;
                contentEndless.SetActive(true);
            }

            if (scrollLocal.gameObject.activeSelf)
            {
                scrollLocal.verticalNormalizedPosition = 1;
                contentLocal.SetActive(true);
            }
        }
        else
		{
            if (scrollEvent.gameObject.activeSelf)
			{
                scrollEvent.verticalNormalizedPosition = 1;
               contentEvent.SetActive(true);
            }
           
        }
    }
    public void PlaySoundClick()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }
    #endregion
}
