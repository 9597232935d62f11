using Elite.Data;
using I2.Loc;
using NewUI;
using UnityEngine;
using UnityEngine.UI;
using ZenveZa;

/// <summary>
/// One upgrade bar of the chosen plane: its steps, the price of the next one, and the button that
/// pays it. The row of a level in the kind's sheet holds the cost of the step after it.
/// </summary>
public class StepBarUpgrade : MonoBehaviour
{
    public UpgradeKind kind;
    public Image[] steps;
    public Text textPrice;
    public Image iconPrice;
    public Button buttonUpgrade;
    public GameObject blink;

    private static AirCraftKind Plane
    {
        get { return AirCraftHandler.Instance.GetChoosingAirCraft(); }
    }

    private bool IsLastLevel(int level)
    {
        return level >= new UpgradePlayer(kind).MaxUpgrade - 1;
    }

    /// <summary>
    /// Gold and gem price of the step after the plane's level: the gem price counts when not 0.
    /// </summary>
    private void GetPrice(AirCraftKind plane, int level, out int gold, out int gem)
    {
        int row = (int)plane * UpgradePlayer.LEVELS_PER_AIRCRAFT + level;
        switch (kind)
        {
            case UpgradeKind.BulletDamage:
                gold = UpgradeBulletDamageSheet.Get(row).gold;
                gem = UpgradeBulletDamageSheet.Get(row).Gem;
                break;
            case UpgradeKind.Fuel:
                gold = UpgradeFuelSheet.Get(row).gold;
                gem = UpgradeFuelSheet.Get(row).gem;
                break;
            default:
                gold = UpgradeWingManSheet.Get(row).gold;
                gem = UpgradeWingManSheet.Get(row).gem;
                break;
        }
    }

    private bool CanUpgrade(AirCraftKind plane, int level)
    {
        bool owned = AirCraftHandler.Instance.GetAirCraft(plane).isUnlocked;
        bool wingmanBought = kind != UpgradeKind.Wingman || AirCraftHandler.Instance.GetWingmanInfo(plane).isUnlock;
        return owned && wingmanBought && !IsLastLevel(level);
    }

    /// <summary>
    /// True when the plane's next step can be bought with the balance held now.
    /// </summary>
    public bool CanPay(AirCraftKind plane)
    {
        int level = UpgradePlayer.GetLevelUpgradeKindWithAircraft(plane, kind);
        if (!CanUpgrade(plane, level))
        {
            return false;
        }
        int gold, gem;
        GetPrice(plane, level, out gold, out gem);
        return gem != 0 ? GameUnit.Instance.GemNumber >= gem : GameUnit.Instance.StarNumber >= gold;
    }

    public void ChangeUI()
    {
        int level = UpgradePlayer.GetLevelUpgradeKindWithAircraft(Plane, kind);
        for (int i = 0; i < steps.Length; i++)
        {
            steps[i].enabled = i < level;
        }
        buttonUpgrade.interactable = CanUpgrade(Plane, level);
    }

    public void ChangeTextPricePayUpgrade()
    {
        int level = UpgradePlayer.GetLevelUpgradeKindWithAircraft(Plane, kind);
        if (IsLastLevel(level))
        {
            textPrice.text = ScriptLocalization.uiupgrade_max;
            iconPrice.enabled = false;
            return;
        }

        int gold, gem;
        GetPrice(Plane, level, out gold, out gem);
        iconPrice.enabled = true;
        textPrice.text = (gem != 0 ? gem : gold).ToString();
        iconPrice.sprite = gem != 0 ? UpgradeSystem.Instance.sprIconGem : UpgradeSystem.Instance.sprIconStar;
    }

    public void EffectBlink()
    {
        blink.SetActive(true);
        this.Delay(0.5f, () => blink.SetActive(false));
    }

    /// <summary>
    /// The bar's upgrade button: pays the next step in gold or gems, or opens the not-enough popup.
    /// </summary>
    public void OnClickUpgrade()
    {
        AirCraftKind plane = Plane;
        int level = UpgradePlayer.GetLevelUpgradeKindWithAircraft(plane, kind);
        int gold, gem;
        GetPrice(plane, level, out gold, out gem);

        if (gem != 0 ? GameUnit.Instance.GemNumber < gem : GameUnit.Instance.StarNumber < gold)
        {
            UpgradeSystem.Instance.ActivePopUpNotEnoughMoney(gem != 0 ? 1 : 0);
            return;
        }

        if (gem != 0)
        {
            GameUnit.Instance.MinusGem(gem);
        }
        else
        {
            GameUnit.Instance.MinusStar(gold);
        }
        UpgradePlayer.SaveUpgrade((int)plane, kind, level + 1);
        ChangeUI();
        ChangeTextPricePayUpgrade();
        if (UpgradePlaneEffect.Instance != null)
        {
            UpgradePlaneEffect.Instance.RunParticle();
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }
}
