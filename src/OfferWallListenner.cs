/*
 * Keeps the offer-wall button's visibility in step with offer-wall availability and credits
 * claimed rewards to the player. Start subscribes to two static events and OnDestroy removes both
 * handlers, so the two must stay matched or a destroyed listener keeps receiving calls.
 */
using UnityEngine;
using ZenveZa;
using Elite.Data;

public class OfferWallListenner : MonoBehaviour
{
    [SerializeField] private GameObject btnOfferWall;

    private void Start()
    {
        MissionHandler.OnRewardClaimed += OnRewardClaim;

        RestAPIClient.WhenHasOfferWall += WhenSomethingChangeInOfferWall;
        btnOfferWall.SetActive(OfferWallController.Instance.isHasOfferWall);
    }

    void WhenSomethingChangeInOfferWall(bool hasOfferWall)
    {
        btnOfferWall.SetActive(hasOfferWall);
    }
    void OnRewardClaim(string reward)
    {
        // Reward strings take the form of an amount, a space and a type: "150 Gem" gives
        // spaceIndex 3, amount 150 and type "Gem"; with no space, Substring(0, -1) throws.
        int spaceIndex = reward.LastIndexOf(" ");
        int amount = int.Parse(reward.Substring(0, spaceIndex));
        string type = reward.Substring(spaceIndex + 1, reward.Length - (spaceIndex + 1));

        // Types other than Star and Gem are ignored.
        switch (type)
        {
            case "Star":
                PersistentSingleton<GameUnit>.Instance.AddStar(amount);
                break;
            case "Gem":
                PersistentSingleton<GameUnit>.Instance.AddGem(amount);
                break;
        };

    }

    public void OpenOfferWall()
    {
        OfferWallController.Instance.ShowOfferWall();
    }

    private void OnDestroy()
    {
        MissionHandler.OnRewardClaimed -= OnRewardClaim;
        RestAPIClient.WhenHasOfferWall -= WhenSomethingChangeInOfferWall;
    }
}
