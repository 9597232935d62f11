/*
 * Runs the supplies screen's two tabs and the lucky wheel ticket shop: tab clicks swap highlights
 * and panels and record the tab in a static flag, the ticket button trades stars for spin tickets,
 * and labels show prices from row 0 of SupplyFreeGiftChestSheet. The ticket count label follows
 * GameUnit through the SpinTicketUpdateSuccess event, subscribed in Start and released in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Elite.Data;
using ZenveZa;

public class UISupplies : MonoBehaviour
{
    public static UISupplies instance;

    [Header("ButtonSupplies")]
    public GameObject lightButtonSupplies;
    public GameObject suppliesTab;
    public GameObject lightButtonFreeGift;
    public GameObject freeGiftTab;
    public GameObject buttonBuyNormalBoxByGem;
    public GameObject buttonBuyEpicBoxByGem;
    public GameObject buttonBuyTicket;

    public Animator effectTicket;

    public Text countTicketLuckyWheel;
    public Text textPriceTicket;
    /// <summary>
    /// Starting value only; Start overwrites it with goldToBuyTicket from the sheet.
    /// </summary>
    private int _spinTicketPrice = 20;

    [Header("Panel Popup")]
    public Popup panelLuckyWheel;
    public Popup panelNotEnoughGold;

    public Menu menuShop;

    public static bool InFreeGiftTab = true;

    private void Awake() {
      // Only the first instance to wake is kept; later ones leave instance unchanged.
      if (instance == null) 
      {
          instance = GetComponent<UISupplies>();
      }
    }

    private void Start() {
      _spinTicketPrice = SupplyFreeGiftChestSheet.Get(0).goldToBuyTicket;
      countTicketLuckyWheel.text = "x" + GameUnit.Instance.SpinTicketNumber;
      textPriceTicket.text = _spinTicketPrice.ToString();

      buttonBuyNormalBoxByGem.gameObject.GetComponentInChildren<Text>().text = SupplyFreeGiftChestSheet.Get(0).gemToBuyNormalBox.ToString();
      buttonBuyEpicBoxByGem.gameObject.GetComponentInChildren<Text>().text = SupplyFreeGiftChestSheet.Get(0).gemToBuyEpicBox.ToString();

      buttonBuyTicket.gameObject.GetComponentInChildren<Text>().text = _spinTicketPrice.ToString();

      GameUnit.SpinTicketUpdateSuccess += OnTicketChange;
    }

    private void OnDestroy() 
    {
      // Reset so the next instance starts with the free gift tab recorded as current.
      InFreeGiftTab = true;
      GameUnit.SpinTicketUpdateSuccess -= OnTicketChange;
    }

    private void OnTicketChange() 
    {
      countTicketLuckyWheel.text = "x" + GameUnit.Instance.SpinTicketNumber;
    }

    public void OnClickTabSupplies()
    {
      InFreeGiftTab = false;
      lightButtonSupplies.SetActive(true);
      lightButtonFreeGift.SetActive(false);
      suppliesTab.SetActive(true);
      freeGiftTab.SetActive(false);
      
      if(SoundBase._instance == null)
      {
        return;
      }
      SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

      public void OnClickTabFreeGift()
      {
      InFreeGiftTab = true;
      lightButtonSupplies.SetActive(false);
      lightButtonFreeGift.SetActive(true);
      suppliesTab.SetActive(false);
      freeGiftTab.SetActive(true);
      
      if(SoundBase._instance == null)
      {
        return;
      }
      // The lucky wheel popup is closed after the sound guard, so it stays open when no SoundBase
      // exists.
      SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);

      ZUIManager.Instance.ClosePopup(panelLuckyWheel);

    }

      public void OnClickOpenLuckyWheel()
      {
      ZUIManager.Instance.OpenPopup(panelLuckyWheel);
      
      if(SoundBase._instance == null)
      {
        return;
      }
      SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

      public void OnClickBuyLuckyWheelTicket()
      {
      // Exactly the price is enough: with a price of 20 and 20 stars, the player ends with 0 stars
      // and one more ticket.
      if(GameUnit.Instance.StarNumber >= _spinTicketPrice){
        GameUnit.Instance.MinusStar(_spinTicketPrice);
        GameUnit.Instance.AddSpinTicket(1);
        PoolTicketUI.Instance.SpawnTicketLuckyWheel();
      }else{
        ZUIManager.Instance.OpenPopup(panelNotEnoughGold);
      }      
      
      if(SoundBase._instance == null)
      {
        return;
      }
      SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

      public void SetZUIEscTrue()
      {
        ZUIManager.Instance.EscIsBack = true;
      }

      public void ChangePreviousShopMenu()

      {
      // The popup stack is cleared before CurActiveMenu is read, and that menu is then stored as
      // the shop's PreviousMenu.
      ZUIPopupStack.Instance.CloseAllStack();
      NavManager.previousNavItem = 1;
      ZUIManager.Instance.ForceToBack = true;
      menuShop.PreviousMenu = ZUIManager.Instance.CurActiveMenu;
    }

    public void PlaySoundClick()
    {
      SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }
      
}
