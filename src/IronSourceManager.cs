/*
 * Shows rewarded ads through Advertising and keeps one pending reward callback. The callback runs
 * once when the ad completes, and is cleared first.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Rewarded ads: shown when one is ready, the reward called back when it completes.
/// </summary>
public class IronSourceManager : PersistentSingleton<IronSourceManager>
{
    private UnityAction pendingReward;

    protected override void Awake()
    {
        base.Awake();
        Advertising.RewardedAdCompleted += OnRewardedAdCompleted;
    }

    private void OnDestroy()
    {
        Advertising.RewardedAdCompleted -= OnRewardedAdCompleted;
    }

    public void ShowRewardedAds(UnityAction onRewarded)
    {
        // When no ad is ready, the method returns and onRewarded is never called.
        if (!Advertising.IsRewardedAdReady())
        {
            Debug.Log("No rewarded ad is ready");
            return;
        }
        pendingReward = onRewarded;
        Advertising.ShowRewardedAd();
    }

    private void OnRewardedAdCompleted()
    {
        // The field is cleared before the call, so a reward that shows another ad keeps its own
        // callback.
        UnityAction onRewarded = pendingReward;
        pendingReward = null;
        onRewarded?.Invoke();
    }
}
