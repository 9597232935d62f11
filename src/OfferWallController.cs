using UnityEngine;

/// <summary>
/// Knows whether this device has an offer wall (asked at start, so the menu's button can tell)
/// and opens the wall screen.
/// </summary>
public class OfferWallController : PersistentSingleton<OfferWallController>
{
    public bool isHasOfferWall;

    /// <summary>
    /// The wall screen: a root whose child holds the UIHandler.
    /// </summary>
    public GameObject offerWallPrefab;

    protected override void Awake()
    {
        base.Awake();
        RestAPIClient.WhenHasOfferWall += OnHasOfferWall;
    }

    private void Start()
    {
        RestAPIClient.Instance.GetOfferWallInfo(false);
    }

    private void OnDestroy()
    {
        RestAPIClient.WhenHasOfferWall -= OnHasOfferWall;
    }

    private void OnHasOfferWall(bool hasOfferWall)
    {
        isHasOfferWall = hasOfferWall;
    }

    public void ShowOfferWall()
    {
        Instantiate(offerWallPrefab);
    }
}
