using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mission row of the offer wall: its name, its reward ("50 Gem") and, for a finished mission
/// not yet claimed, the claim button.
/// </summary>
public class MissionHandler : MonoBehaviour
{
    public static event Action<string> OnRewardClaimed;

    public Text missionName;
    public Text rewardText;
    public Button claimButton;

    private MissionInfo _mission;

    public void UpdateInfoOfMission(MissionInfo mission)
    {
        _mission = mission;
        missionName.text = mission.name;
        rewardText.text = Reward(mission);
        claimButton.gameObject.SetActive(mission.isFinish && !mission.isClaimed);
    }

    /// <summary>
    /// The claim button's handler: once the server has it claimed, the reward goes out as
    /// "amount kind".
    /// </summary>
    public void Claim()
    {
        MissionInfo mission = _mission;
        RestAPIClient.Instance.ClaimMission(mission.code, claimed =>
        {
            if (!claimed)
            {
                return;
            }
            mission.isClaimed = true;
            claimButton.gameObject.SetActive(false);
            OnRewardClaimed?.Invoke(Reward(mission));
        });
    }

    private static string Reward(MissionInfo mission)
    {
        return mission.reward + " " + mission.rewardKind;
    }
}
