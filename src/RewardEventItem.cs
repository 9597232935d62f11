using BayatGames.SaveGamePro;
using UnityEngine;

/// <summary>
/// One milestone of the event reward bar: its EventRewardItemConfigSheet row, shown claimable once
/// the event items reach its point and it has not been claimed ("EventReward_" + index).
/// </summary>
public class RewardEventItem : MonoBehaviour
{
    private const string KEY_CLAIMED = "EventReward_";

    public int index;
    public GameObject claimable;

    public int NumberOfItemToAchieve
    {
        get { return EventRewardItemConfigSheet.Get(index).point; }
    }

    private bool CanClaim(int numberOfItem)
    {
        return numberOfItem >= NumberOfItemToAchieve && !SaveGame.Exists(KEY_CLAIMED + index);
    }

    public void TrackingReward(int numberOfItem)
    {
        claimable.SetActive(CanClaim(numberOfItem));
    }

    public bool TrackingRewardReturn()
    {
        bool canClaim = CanClaim(EventInit.Instance.CurrentEventItem);
        claimable.SetActive(canClaim);
        return canClaim;
    }

    public void DisableRewardItem()
    {
        claimable.SetActive(false);
    }

    public void ResetKey()
    {
        SaveGame.Delete(KEY_CLAIMED + index);
    }
}
