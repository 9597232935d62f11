using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Rewarded ads. No ad network is here, so no ad is ever ready.
/// </summary>
public class IronSourceManager : PersistentSingleton<IronSourceManager>
{
    public void ShowRewardedAds(UnityAction onRewarded)
    {
        Debug.Log("No rewarded ad is ready");
    }
}
