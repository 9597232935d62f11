/*
 * Menu slot for a single power-up kind. On Start it subscribes to the handler's static
 * count-change event and fetches the PowerUpInfo for typePowerUp, then refreshes the count text
 * and the selection highlight. SwitchActiveItem either selects the power-up, shows its description
 * and logs the click, or opens a purchase popup whose callback adds three and retries. OnDestroy
 * removes the static subscription.
 */
using Elite.Data;
using NewUI;
using UnityEngine;
using UnityEngine.UI;
using ZenveZa;
using DG.Tweening;

public class BarItemsPlane : MonoBehaviour
{
    public Text numberItems;
    public Image imgStatusItem;
    public GameObject objectNumberItems;
    public GameObject objectOpenBuyItem;
    public Image avatarItem;
    [SerializeField]
    private PowerUpInfo powerInfo;
    public PowerUpKind typePowerUp;
    // Use this for initialization
    void Start()
    {
        PowerUpHandler.PowerUpNumberChanged += ChangeTextPowerUp;
        // powerInfo must be set before the two refresh calls below, since both read it.
        powerInfo = PersistentSingleton<PowerUpHandler>.Instance.GetPowerUp(typePowerUp);
        CheckNumberItems();
        ChangeColorStatus();
    }

    private void OnDestroy()
    {
        PowerUpHandler.PowerUpNumberChanged -= ChangeTextPowerUp;
    }

    /// <summary>
    /// Kind and amount are ignored, so any change notification makes this slot reread its own
    /// powerInfo.
    /// </summary>
    void ChangeTextPowerUp(PowerUpKind kind, int amount)
    {
        CheckNumberItems();
    }

    public void SwitchActiveItem()
    {
        if(powerInfo.remainNumber > 0)
        {
            PersistentSingleton<PowerUpHandler>.Instance.ChoosePowerUp(typePowerUp);
            SgkSingleton<UpgradeSystem>.Instance.txtDescriptionItem.text = powerInfo.description;
            ChangeColorStatus();
            CheckNumberItems();
            FirebaseLogger.LogButtonClick("Menu", "Use_Power_Up");
        }
        else
        {
            SgkSingleton<UpgradeSystem>.Instance.ActivePopupItem(powerInfo.name, avatarItem.sprite, powerInfo.starToBuy, ()=> AddItem());
        }
    }

    void AddItem()
    {
        PersistentSingleton<PowerUpHandler>.Instance.AddPowerUpNumber(typePowerUp, 3);
        // Retrying sends the purchase straight on into selecting the power-up.
        SwitchActiveItem();
    }

    void ChangeColorStatus()
    {
        if (powerInfo.isChoosing)
        {
            objectNumberItems.SetActive(false);
            // With a zero duration, DOFade sets the alpha at once: 1 shows the status image and 0
            // hides it.
            imgStatusItem.DOFade(1, 0);
        }
        else
        {
            objectNumberItems.SetActive(true);
            imgStatusItem.DOFade(0, 0);
        }
    }

    void CheckNumberItems()
    {
        numberItems.text = powerInfo.remainNumber.ToString();
        // While the item is chosen, only the text updates, and the visibility set by
        // ChangeColorStatus is left alone.
        if (!powerInfo.isChoosing)
        {
            if (powerInfo.remainNumber > 0)
            {
                objectOpenBuyItem.SetActive(false);
                objectNumberItems.SetActive(true);
            }
            else
            {
                objectOpenBuyItem.SetActive(true);
                objectNumberItems.SetActive(false);
            }
               
        }
    }
}
