/*
 * Fills a leaderboard row from DataLeaderboardSrc.listRank with name, country flag, score, avatar
 * and placement; a null entry hides the row. Cached avatars are used at once. Otherwise a download
 * starts and Update polls the cache until that ID appears, then sets the sprite once.
 */
using System;
using Squadron1943.Network;
using UnityEngine;
using UnityEngine.UI;

public class Ranking : MonoBehaviour
{
    public Text id;
    public Text score;
    public Image Co;
    public Image avatar;
    public Text txtRanking;
    public Image[] ImgRanking;
    public GameObject Khung;
    public Button btnShowInfo;
    int mItemDataIndex = -1;
    string idFB = string.Empty;
    bool isLoaded;
    public IDCountryData iDCountryData;

    public void SetItemData(int itemIndex)
    {
        mItemDataIndex = itemIndex;

        // Rows are refilled with other indices, so old listeners are cleared first; otherwise one
        // click would open several profiles.
        btnShowInfo.onClick.RemoveAllListeners();

        RankInfo rankEndLessInfo = DataLeaderboardSrc.listRank[mItemDataIndex];

        if (rankEndLessInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }


        gameObject.SetActive(true);
        btnShowInfo.onClick.AddListener(() => { ZenveZa.SgkSingleton<ShowRankingEndLess>.Instance.ShowProfile(mItemDataIndex); });
        id.text = rankEndLessInfo.name;
        Co.sprite = GetSpriteCountry(rankEndLessInfo.country.ToLower());

        if (score != null)
        {
            score.text = rankEndLessInfo.score.ToString();
        }

        ShowAvatar(rankEndLessInfo.fbId);

        for (int i = 0; i < 3; i++)
        {
            ImgRanking[i].enabled = false;
        }

        // rank is zero-based. Ranks 0 to 2 light ImgRanking[rank] and clear the text, while rank 5
        // shows "6". ImgRanking needs at least three entries.
        if (rankEndLessInfo.rank > 2)
        {
            txtRanking.text = (rankEndLessInfo.rank + 1).ToString();
        }
        else
        {
            txtRanking.text = string.Empty;
            ImgRanking[rankEndLessInfo.rank].enabled = true;
        }

        // isLoaded is set even when ShowAvatar already found the sprite, so Update assigns it once
        // more.
        idFB = rankEndLessInfo.fbId ?? string.Empty;
        isLoaded = true;

    }

    public void Update()
    {
        if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(idFB) && isLoaded && idFB.Length > 0)
        {
            avatar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[idFB];
            isLoaded = false;
        }
    }

    public Sprite GetSpriteCountry(string nameCountry)
    {
        iDCountryData.CheckLoad();
        if (iDCountryData.Sprites.ContainsKey(nameCountry))
        {
            return iDCountryData.Sprites[nameCountry];
        }

        return null;
    }
    public void ShowAvatar(string ID)
    {
        if (!string.IsNullOrEmpty(ID))
        {
            if (CacheAvatarManager.Instance.dictImageDownloaded.ContainsKey(ID))
            {
                avatar.sprite = CacheAvatarManager.Instance.dictImageDownloaded[ID];
            }
            else
            {
                // Requests this ID's small profile picture from the Facebook Graph API and caches
                // it under the ID.
                CacheAvatarManager.Instance.DownloadImageFormUrl("https://graph.facebook.com/" + ID + "/picture?type=small&width=135&height=135", ID);
            }
        }
        else
        {
            avatar.sprite = CacheAvatarManager.Instance.defaultAvatar;
        }
    }

}
