/*
 * Runs one chest panel, with its BoxType picking either the epic data or the normal data. Awake
 * reads how many ad views unlock the chest. OnEnable fills the title, ticket count and ad-view
 * count. Outside the free gift tab it then shows either the open or the buy button by ticket
 * count; inside that tab it shows ad progress instead. Start subscribes SetNumberBox to both
 * GameUnit ticket events, loads the craft ranges for this type into four item labels and prices
 * the buy button in gems, and OnDestroy unsubscribes. The click handlers forward to
 * TimerLuckyBoxInterface and then refresh the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using Elite.Data;

public class ChestInfo : MonoBehaviour {
    public BoxType type;
    public Text title;
    [Header("Items")]
    public Text item1Range;
    public Text item2Range;
    public Text item3Range;
    public Text item4Range;
    [Header("Progress Content")]
    public Text progressContent;
    public Image progress;
    public Button buttonOpenChest;
    public Button buttonPriceChest;
    public Text numberBoxLeft;

    /// <summary>
    /// Parallel arrays filled in Start from the LuckyBoxSheet row for this type; each item label
    /// reads the same index from a min and a max array, so each array needs at least four entries.
    /// </summary>
    int[] minCraftAircraftX, maxCraftAircraftX, minCraftWingmanX, maxCraftWingmanX;
    /// <summary>
    /// Copied from ClientDataCache in OnEnable and set to 0 when the chest is opened, so it is not
    /// written back to the cache here.
    /// </summary>
    private int _viewBoxSeen;

    // Mặc đinh là xem quảng cáo 10 lần
    private int _exchangeAds = 10;

    /// <summary>
    /// Awake runs before the first OnEnable, so the threshold is in place before UpdateProgress
    /// divides by it; any type other than EpicBox takes the normal count.
    /// </summary>
    private void Awake()
    {
        _exchangeAds = type == BoxType.EpicBox ?
            SupplyFreeGiftChestSheet.Get(0).numberAd2OpenEpicBox :
            SupplyFreeGiftChestSheet.Get(0).numberAd2OpenNormalBox;
    }

    private void OnEnable() {
        // In the free gift tab the ticket count and gem button are hidden, and SetChestType then
        // does nothing, so only the ad progress controls are shown.
        numberBoxLeft.gameObject.SetActive(!UISupplies.InFreeGiftTab);
        buttonPriceChest.gameObject.SetActive(!UISupplies.InFreeGiftTab);
        if (type == BoxType.EpicBox) {
            title.text = ScriptLocalization.elite_aircraft;
            numberBoxLeft.text = "x" + GameUnit.Instance.EpicBoxTicketNumber;
            _viewBoxSeen = ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Seen;
        } else {
            title.text = ScriptLocalization.elite_wingman;
            numberBoxLeft.text = "x" + GameUnit.Instance.NormalBoxTicketNumber;
            _viewBoxSeen = ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen;
        }

        // Outside the free gift tab this picks the open or buy button from the current ticket
        // count each time the panel becomes active.
        SetChestType();
        if (UISupplies.InFreeGiftTab)
        {
            UpdateProgress();
        }
    }

	void Start () {
        // Both events call the same handler, which checks this panel's type and shows only the
        // matching ticket count.
        GameUnit.NormalBoxTicketUpdateSuccess += SetNumberBox;
        GameUnit.EpicBoxTicketUpdateSuccess += SetNumberBox;
        
        // Must run before the SetTextFor calls below, which index these arrays.
        FetchMinMaxCraftDataFromSheet();

        if (type == BoxType.EpicBox) {
            SetTextForEpicBox();
            buttonPriceChest.gameObject.GetComponentInChildren<Text>().text = SupplyFreeGiftChestSheet.Get(0).gemToBuyEpicBox + "";
        } else {
            SetTextForNormalBox();
            buttonPriceChest.gameObject.GetComponentInChildren<Text>().text = SupplyFreeGiftChestSheet.Get(0).gemToBuyNormalBox + "";
        }
    }

    private void OnDestroy()
    {
        GameUnit.NormalBoxTicketUpdateSuccess -= SetNumberBox;
        GameUnit.EpicBoxTicketUpdateSuccess -= SetNumberBox;
    }

    /// <summary>
    /// With 4 of 10 ads seen the open button is hidden, the bar fills to 0.4 and the text reads
    /// "(4/10)"; at 10 of 10 the button is shown and the text reads "(10/10)".
    /// </summary>
    public void UpdateProgress()
    {
        buttonOpenChest.gameObject.SetActive(_viewBoxSeen >= _exchangeAds);
        if (_viewBoxSeen < _exchangeAds)
        {
            progress.fillAmount = (float)_viewBoxSeen / (float)_exchangeAds;
        }
        progressContent.text = $"({_viewBoxSeen}/{_exchangeAds})";
    }

    /// <summary>
    /// Button state is set only outside the free gift tab; in that tab, UpdateProgress decides
    /// whether the open button is shown.
    /// </summary>
    public void SetChestType() {
        if (!UISupplies.InFreeGiftTab) {
            if (type == BoxType.EpicBox) {
                SetEpicBox();
            }
            else {
                SetNormalBox();
            }

            return;
        }   
    }

    void FetchMinMaxCraftDataFromSheet() {
        // The BoxType value is cast to int and used directly as the sheet row index.
        minCraftAircraftX = LuckyBoxSheet.Get((int)type).minCraftAircraftX;
        maxCraftAircraftX = LuckyBoxSheet.Get((int)type).maxCraftAircraftX;
        minCraftWingmanX = LuckyBoxSheet.Get((int)type).minCraftWingmanX;
        maxCraftWingmanX = LuckyBoxSheet.Get((int)type).maxCraftWingmanX;
    }
    string TextRangeFromMinMaxAircraft(int index) {
        // With 3 and 5 at this index the label reads "3 - 5".
        return minCraftAircraftX[index] +" - "+ maxCraftAircraftX[index];
    }

    string TextRangeFromMinMaxWingman(int index) {
        return minCraftWingmanX[index] + " - " + maxCraftWingmanX[index];
    }

    /// <summary>
    /// Exactly one of the two buttons is active: open when at least one normal ticket is held, buy
    /// otherwise.
    /// </summary>
    public void SetNormalBox()
    {
        if (GameUnit.Instance.NormalBoxTicketNumber >= 1)
        {
            buttonOpenChest.gameObject.SetActive(true);
            buttonPriceChest.gameObject.SetActive(false);
        }
        else
        {
            buttonOpenChest.gameObject.SetActive(false);
            buttonPriceChest.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The normal chest shows wingman ranges, while the epic chest shows aircraft ranges.
    /// </summary>
    void SetTextForNormalBox() {
        item1Range.text = TextRangeFromMinMaxWingman(0);
        item2Range.text = TextRangeFromMinMaxWingman(1);
        item3Range.text = TextRangeFromMinMaxWingman(2);
        item4Range.text = TextRangeFromMinMaxWingman(3);
    }

    void SetNumberBox () {
        if (type == BoxType.EpicBox)
        {
            numberBoxLeft.text = "x" + GameUnit.Instance.EpicBoxTicketNumber;
        } else {
            numberBoxLeft.text = "x" + GameUnit.Instance.NormalBoxTicketNumber;
        }
    }

    void SetTextForEpicBox() {
        item1Range.text = TextRangeFromMinMaxAircraft(0);
        item2Range.text = TextRangeFromMinMaxAircraft(1);
        item3Range.text = TextRangeFromMinMaxAircraft(2);
        item4Range.text = TextRangeFromMinMaxAircraft(3);
    }

    /// <summary>
    /// Same rule as SetNormalBox, but counting epic tickets.
    /// </summary>
    public void SetEpicBox()
    {
        if (GameUnit.Instance.EpicBoxTicketNumber >= 1)
        {
            buttonOpenChest.gameObject.SetActive(true);
            buttonPriceChest.gameObject.SetActive(false);
        }
        else
        {
            buttonOpenChest.gameObject.SetActive(false);
            buttonPriceChest.gameObject.SetActive(true);
        }
    }

    public void OnClickOpenBoxChestInfo()
    {
        // Reset before UpdateProgress so the open button hides and the text restarts at "(0/N)".
        _viewBoxSeen = 0;

        // Chec`k is chest from free gift tab
        if (UISupplies.InFreeGiftTab)
        {
            // Any box but the normal one goes down the epic path.
            if (type == BoxType.NormalBox)
            {
                TimerLuckyBoxInterface.Instance.ActiveNormalBox();
            }
            else
            {
                TimerLuckyBoxInterface.Instance.ActiveEpicBox();
            }

            UpdateProgress();

            // Raised only in the free gift tab, with this panel's type, after the local progress
            // has been redrawn.
            FreeGiftTab.OnUpdateBoxUI?.Invoke(type);
        }
        else if (type == BoxType.NormalBox)
        {
            TimerLuckyBoxInterface.Instance.OnClickNormalBox();
        }
        else
        {
            TimerLuckyBoxInterface.Instance.OnClickEpicBox();
        }
        SetChestType();
    }

    /// <summary>
    /// The gem purchase runs first and the chest-open call follows it; SetChestType then redraws
    /// the buttons from the new ticket count.
    /// </summary>
    public void OnClickBuyBoxChestInfo()
    {
        if (type == BoxType.NormalBox)
        {
            TimerLuckyBoxInterface.Instance.OnClickBuyNormalBoxByGems();
            TimerLuckyBoxInterface.Instance.OnClickNormalBox();
        }
        else
        {
            TimerLuckyBoxInterface.Instance.OnClickBuyEpicBoxByGems();
            TimerLuckyBoxInterface.Instance.OnClickEpicBox();
        }
        SetChestType();
    }
}
