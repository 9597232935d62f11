/*
 * Shows and sells the wingman for the aircraft currently chosen: on enable it reads the aircraft
 * kind, names the wingman from WingmanInfoSheet, and shows one price button and the wingman art. A
 * purchase, by gems or by craft items, needs the current aircraft unlocked, unlocks the wingman,
 * marks it in contentPlane and hides this panel. The aircraft kind is used as an index into
 * listArtWingman, the sheet and contentPlane's children, so all three must follow the AirCraftKind
 * order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Elite.Data;
using NewUI;
using ZenveZa;

public class WingmanPanel : MonoBehaviour
{

    /// <summary>
    /// Prices for the current kind, reloaded by UpdatePriceWingman on every enable.
    /// </summary>
    private int buy_wingman_gems;
    private int buy_wingman_crafts;

    public List<Image> listArtWingman;

    public GameObject contentPlane;
    public Image wingmanA;
    public Image wingmanB;
    public Text wingmanName;
    public GameObject btnBuyWingmanGem;
    public GameObject btnBuyWingmanCraft;
    public GameObject btnShowWingmanA;
    public GameObject btnShowWingmanB;

    /// <summary>
    /// Cached on enable; the gem purchase reads the chosen aircraft again instead of this value.
    /// </summary>
    private AirCraftKind _currentKind;

    public Popup popupUnlockAircraftBeforeWingman;

    void OnEnable()
    {
        _currentKind = AirCraftHandler.Instance.GetChoosingAirCraft();
        wingmanName.text = WingmanInfoSheet.Get((int) _currentKind).name;
        UpdatePriceWingman();
        OnLoadWingmanImages();
    }


    public void OnLoadWingmanImages()
    {
        wingmanA.sprite = listArtWingman[(int) _currentKind].sprite;
        // Both slots show the same sprite for the current kind.
        wingmanB.sprite = listArtWingman[(int) _currentKind].sprite;
    }

    public void OnClickBuyWingmanByGem()
    {

        AirCraftInfo currentAirCraftInfo = AirCraftHandler.Instance.GetCurrentAircraft();
        // A locked aircraft gets the unlock-first popup instead of any purchase.
        if (currentAirCraftInfo.isUnlocked)
        {
            if (GameUnit.Instance.GemNumber >= buy_wingman_gems)
            {
                int wingmanID = (int) AirCraftHandler.Instance.GetChoosingAirCraft();
                AirCraftHandler.Instance.UnlockWingmanKind(wingmanID);
                UpdateImagesWingman();
                GameUnit.Instance.MinusGem(buy_wingman_gems);
                this.gameObject.SetActive(false);
            }
            else
            {
                UpgradeSystem.Instance.ActivePopUpNotEnoughMoney(1);
            }
        }
        else
        {
            ZUIManager.Instance.OpenPopup(popupUnlockAircraftBeforeWingman);
        }

        // Runs after every branch, including a refused purchase.
        UpdateBarUpgrade();

        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

    /// <summary>
    /// Update UI bar upgrade After buying
    /// </summary>
    public void UpdateBarUpgrade()
    {
        List<StepBarUpgrade> listBarUpgrade = StepBarSelectPlane.Instance.listStepBatUpgrade;
        for (int i = 0; i < listBarUpgrade.Count; i++)
        {
            StepBarUpgrade bar = listBarUpgrade[i];
            bar.ChangeUI();
            bar.ChangeTextPricePayUpgrade();
            bar.EffectBlink();
        }
    }

    public void OnClickBuyWingmanByCraftItem()
    {
        AirCraftInfo currentAirCraftInfo = AirCraftHandler.Instance.GetCurrentAircraft();
        if (currentAirCraftInfo.isUnlocked)
        {
            // The unlock and the panel hide sit in the success callback passed to
            // MinusWingmanCraft; the other callback is null.
            AirCraftHandler.Instance.MinusWingmanCraft(_currentKind, buy_wingman_crafts, () =>
            {
                AirCraftHandler.Instance.UnlockWingmanKind(_currentKind);
                UpdateImagesWingman();
                this.gameObject.SetActive(false);
            }, null);
        }
        else
        {
            ZUIManager.Instance.OpenPopup(popupUnlockAircraftBeforeWingman);
        }

        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

    private void UpdatePriceWingman()
    {
        buy_wingman_gems = WingmanInfoSheet.Get((int) _currentKind).gemToBuy;
        buy_wingman_crafts = WingmanInfoSheet.Get((int) _currentKind).craftToBuy;

        btnBuyWingmanGem.SetActive(false);
        btnBuyWingmanCraft.SetActive(false);
        int aircrafId = (int) AirCraftHandler.Instance.GetChoosingAirCraft();
        WingmanInfo wingmanInfoId = new WingmanInfo(aircrafId);

        // Exactly one buy button is shown: a craft price of zero or below means gems, otherwise
        // the craft button shows owned over needed, such as 3/10.
        if (buy_wingman_crafts <= 0)
        {
            btnBuyWingmanGem.transform.GetChild(0).GetComponent<Text>().text = buy_wingman_gems.ToString();
            btnBuyWingmanGem.SetActive(true);
        }
        else
        {
            btnBuyWingmanCraft.transform.GetChild(0).GetComponent<Text>().text =
                AirCraftHandler.Instance.GetCurrentWingmanCraft(_currentKind) + "/" + buy_wingman_crafts;
            btnBuyWingmanCraft.SetActive(true);
        }

        // Layouts are rebuilt now so the buttons resize to their new labels in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(btnBuyWingmanGem.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(btnBuyWingmanCraft.GetComponent<RectTransform>());
    }

    private void UpdateImagesWingman()
    {
        btnShowWingmanA.SetActive(false);
        btnShowWingmanB.SetActive(false);
        UpdateWingmanStatus((int) _currentKind, true);
    }

    public void UpdateWingmanStatus(int indexWingman, bool active)
    {
        // Children 1 and 2 of the wingman's entry are toggled by position, so that hierarchy order
        // must stay fixed.
        contentPlane.transform.GetChild(indexWingman).gameObject.transform.GetChild(1).gameObject.SetActive(active);
        contentPlane.transform.GetChild(indexWingman).gameObject.transform.GetChild(2).gameObject.SetActive(active);
    }

    public void PlaySoundClick()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }
}
