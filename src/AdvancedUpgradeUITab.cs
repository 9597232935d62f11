/*
 * Drives one upgrade tab for a single advanced kind, showing rank pips, the next level's price and
 * a notify marker, and buying the next level with gems or modules. Start loads the price, rank and
 * level for that kind from DataUpgradeAdvanced, then draws the UI and wires the button. A purchase
 * increments and saves the level, then reloads from the data and redraws in the same order. The
 * tab redraws whenever GameUnit reports a gem or module change, so affordability and the notify
 * marker follow the player's balance.
 */
using Coffee.UIExtensions;
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdvancedUpgradeUITab : MonoBehaviour
{
    public AdvancedKind advancedKind;
    public Sprite gemIcon;
    public Sprite moduleIcon;

    public List<Image> listRank;
    public List<Image> listSubRank;

    public Text upgradePrice;
    public Image upgradePriceIcon;

    public Button buttonUpgrade;
    public GameObject notifyObject;
    public MenuAdvancedUpgrade menuAdvancedUpgrade;
    public PlayerAttackPreview preview;

    private int rank;
    private int subRank;
    private int gemPrice;
    private int modulePrice;

    private int currentLevelUpgrade;
    private int levelCount;
    
    /// <summary>
    /// Optional effect on the upgrade button; it is checked before each use because the button may
    /// not carry a UIEffect.
    /// </summary>
    private UIEffect _buttonEfx;

    private void Awake()
    {
        _buttonEfx = buttonUpgrade.GetComponent<UIEffect>();
    }


    // Start is called before the first frame update
    void Start()
    {
        FetchFromData();

        UpdateUI();

        SetButtonTypePrice();

        //Add Observer New UpgradeData
        GameUnit.GemUpdateSuccess += UpdateUI;
        // Balance changes redraw the tab so the notify marker and affordability stay current;
        // OnDestroy removes both handlers so a destroyed tab is not called back.
        GameUnit.ModuleUpdateSuccess += UpdateUI;
    }

    private void OnDestroy()
    {
        GameUnit.GemUpdateSuccess -= UpdateUI;
        GameUnit.ModuleUpdateSuccess -= UpdateUI;
    }

    private void ActiveUpgrade()
    {
        //Get Next Data
        currentLevelUpgrade += 1;
        // The level is saved before FetchFromData, because FetchFromData overwrites
        // currentLevelUpgrade with the stored value.
        SaveToData();

        //Update UI
        FetchFromData();
        UpdateUI();
        // The button is rewired after each upgrade because the next level may be priced in the
        // other currency.
        SetButtonTypePrice();

        //Preview
        preview.UpgradeBullet();
    }

    private void FetchFromData()
    {
        //Price
        modulePrice = DataUpgradeAdvanced.GetModulePriceFromCurrentLevel(advancedKind);
        gemPrice = DataUpgradeAdvanced.GetGemPriceFromCurrentLevel(advancedKind);

        //Rank
        rank = DataUpgradeAdvanced.GetCurrentRank(advancedKind);
        subRank = DataUpgradeAdvanced.GetCurrentSubRank(advancedKind);

        //Level
        currentLevelUpgrade = DataUpgradeAdvanced.GetLevelDataUpgrade(advancedKind);
        levelCount = DataUpgradeAdvanced.GetLevelCountUpgrade(advancedKind);
    }

    private void SaveToData()
    {
        //Save current upgrade level
        DataUpgradeAdvanced.SaveLevelDataUpgrade(advancedKind, currentLevelUpgrade);
    }

    private void SetButtonTypePrice()
    {
        // A nonzero gem price makes this a gem purchase; otherwise modules are charged.
        // RemoveAllListeners stops listeners from piling up, since this runs again after every
        // upgrade.
        if (gemPrice != 0)
        {
            //Diamond Button Type
            buttonUpgrade.onClick.RemoveAllListeners();
            buttonUpgrade.onClick.AddListener(() => ClickButtonUpgradePriceGem());
        }
        else
        {
            //Module Button Type
            buttonUpgrade.onClick.RemoveAllListeners();
            buttonUpgrade.onClick.AddListener(() => ClickButtonUpgradePriceModule());
        }
    }

    private void ClickButtonUpgradePriceGem()
    {
        // Affordability uses the prices cached by the last FetchFromData.
        if (CheckConditionGemPrice())
        {
            GameUnit.Instance.MinusGem(gemPrice);

            //Active Upgrade New Preview
            ActiveUpgrade();
        }
        else
        {
            ZUIManager.Instance.OpenPopup(menuAdvancedUpgrade.popupNotEnoughGem);
        }

        // The click sound plays on success and failure alike, and is skipped when no sound manager
        // exists.
        if (SoundBase._instance == null) return;
        SoundBase._instance.ClickActionSound();
    }

    private void ClickButtonUpgradePriceModule()
    {
        if (CheckConditionModulePrice())
        {
            GameUnit.Instance.MinusModule(modulePrice);

            //Active Upgrade New Preview
            ActiveUpgrade();
        }
        else
        {
            ZUIManager.Instance.OpenPopup(menuAdvancedUpgrade.popupNotEnoughModule);
        }

        if (SoundBase._instance == null) return;
        SoundBase._instance.ClickActionSound();
    }


    private void UpdateUI()
    {
        //UI - Rank
        for(int i = 0; i < listRank.Count; i++)
        {
            // Lights the first rank images, e.g. rank 3 enables indices 0 to 2 and rank 0 enables
            // none; subRank works the same way below.
            listRank[i].enabled = (i <= (rank - 1));
        }

        //UI - Sub Rank
        for (int i = 0; i < listSubRank.Count; i++)
        {
            listSubRank[i].enabled = (i <= (subRank - 1));
        }

        //UI - Price
        UpdateUIButtonPrice();

        //UI - Notify
        notifyObject.SetActive(CheckConditionBlink());
        // The shared notification UI is refreshed only when its instance exists.
        if(NotificationUIAuto.instance != null)
        {
            NotificationUIAuto.instance.ShowAdvancedUpgradeUINotifyUI();
        }
    }

    private void UpdateUIButtonPrice()
    {
        // At max level the label shows the localized max text, the currency icon is hidden and the
        // button is disabled with its effect turned on.
        if (CheckMaxUpgrade())
        {
            upgradePrice.text = ScriptLocalization.uiupgrade_max;
            upgradePriceIcon.enabled = false;
            buttonUpgrade.interactable = false;
            if(_buttonEfx) _buttonEfx.enabled = true;
        }
        else
        {
            upgradePrice.enabled = true;
            buttonUpgrade.interactable = true;
            if (_buttonEfx) _buttonEfx.enabled = false;
            // The same gem-first rule as SetButtonTypePrice picks the price and icon shown.
            if (gemPrice != 0)
            {
                upgradePrice.text = gemPrice.ToString();
                upgradePriceIcon.sprite = gemIcon;
            }
            else
            {
                upgradePrice.text = modulePrice.ToString();
                upgradePriceIcon.sprite = moduleIcon;
            }
        }
    }

    //fuction check max lv upgrade
    bool CheckMaxUpgrade()
    {
        // Levels run from 0 to levelCount - 1, so with levelCount 10 the tab is maxed at level 9.
        if (currentLevelUpgrade >= levelCount - 1)
        {
            return true;
        }
        return false;
    }

    public bool CheckConditionBlink()
    {
        // A maxed tab never blinks, even when the player could afford the listed price.
        if (CheckMaxUpgrade()) return false;

        bool _result = false;
        //Diamond Type Condition
        if (CheckConditionGemPrice())
        {
            _result = true;
        }
        //Module Type Condition
        if (CheckConditionModulePrice())
        {
           _result = true;
        }

        return _result;
    }

    private bool CheckConditionGemPrice()
    {
        // A price of 0 means this currency is not used for the level, so it never counts as
        // affordable.
        if (GameUnit.Instance.GemNumber >= gemPrice && gemPrice != 0)
        {
            return true;
        }
        return false;
    }

    private bool CheckConditionModulePrice()
    {
        if (GameUnit.Instance.ModuleNumber >= modulePrice && modulePrice != 0)
        {
            return true;
        }
        return false;
    }
}
