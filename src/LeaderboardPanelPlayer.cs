/*
 * Shows one leaderboard entry's name, rank, score and avatar from a RankInfo, which SetRankInfo
 * must supply before UpdateUI runs. The most recently enabled instance is published in the static
 * instance field. Avatars come from CacheAvatarManager's cache, or a download keyed by fbId is
 * started.
 */
using Squadron1943.Network;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPanelPlayer : MonoBehaviour
{
    #region needs the name and avatar of players
    public Image ImgAvatar;
    public Text textName;
    public Text textRank;
    public Text textScore;

    public RankInfo rankInfo;

    public static LeaderboardPanelPlayer instance;

    private void OnEnable()
    {
        instance = this;
    }
    public void SetRankInfo(RankInfo rankInfo)
    {
        this.rankInfo = rankInfo;
    }

    public void UpdateUI()
    {
        textName.text = rankInfo.name;
        // Rank is shown one-based. Rank 4 shows "5", and 0 or any negative rank shows "1".
        if (rankInfo.rank <= 0)
        {
            textRank.text = "1";
        }
        else
        {
            textRank.text = (rankInfo.rank+1).ToString();
        }
        textScore.text = rankInfo.score.ToString();
        ShowAvatar(rankInfo.fbId);
    }

    /// <summary>
    /// A cached sprite is used when present. Otherwise a download is started keyed by ID, leaving
    /// the current sprite in place, and an empty ID falls back to the default avatar.
    /// </summary>
    public void ShowAvatar(string ID)
    {
        if (!string.IsNullOrEmpty(ID))
        {
            if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(ID))
            {
                ImgAvatar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[ID];
            }
            else
            {
                CacheAvatarManager.Instance.DownloadImageFormUrl(
                    "https://graph.facebook.com/" + ID + "/picture?type=small&width=135&height=135", ID);
            }
        }
        else
            ImgAvatar.sprite = CacheAvatarManager.Instance.defaultAvatar;
    }
    #endregion 
}
