/*
 * Drives the buttons and popups of the upgrade screen through ZUIManager, and most handlers also
 * play the shared click sound. A buy flow runs in two steps. ActivePopupItem stores a gold price
 * and a callback in fields, and OnClickBuyItem later reads them to charge and confirm. The
 * first-time free gem popup also runs in two steps: ShowPopupIfFirstTime turns off Esc-as-back and
 * opens the popup, and AddFreeGem turns it back on, marks the reward claimed and grants the gems.
 */
using Elite.Data;
using I2.Loc;
using MEC;
using ZenveZa;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace NewUI
{
    /// <summary>
    /// The upgrade system handles all upgrade logic of players.
    /// </summary>
    public class UpgradeSystem : SgkSingleton<UpgradeSystem>
    {
        /// <summary>
        /// Used by the two shop-opening handlers to jump to the gem or gold part of the shop.
        /// </summary>
        [Header("Script Addon")]
        public ShowPopUpChoose popupChooseScript;

        public Sprite sprIndexStar;

        public Sprite sprIconGem;

        public Sprite sprIconStar;

        [Header("UI Manager - PopupUpgrde")]
        public Popup popupNotEnoughGem;

        public Popup popupNotEnoughGold;

        public Text txtTitlePopupUpgrade;

        public Text txtDescriptPopupUpgrade;

        public Image imgIconPopupUpgrade;

        public Popup popupBuyItem;

        public Text txtDescriptionItem;

        /// <summary>
        /// Price of the item shown in the buy popup. ActivePopupItem sets it and OnClickBuyItem
        /// reads it, so it is zero until a popup has been filled.
        /// </summary>
        private int itemPrice;

        /// <summary>
        /// Called only after the stars have been deducted. Each call to ActivePopupItem replaces
        /// it.
        /// </summary>
        private Action onItemBought;

        private string titleNotGem;

        private string desNotGem;

        [Header("WingmanPanel")]
        public WingmanPanel wingManPanel;

        public GameObject[] btnWingmanButtons;

        [Header("Popup First Time free gem")]
        public Popup popupRewardFirstTimeFreeGem;

        protected override void Awake()
        {
            base.Awake();
            // These localized strings are read once here, so a language change made later will not
            // update them.
            titleNotGem = ScriptLocalization.upgrade_titleNotGems;
            desNotGem = ScriptLocalization.upgrade_desNotGems;
        }

        private void Start()
        {
            StartCoroutine(ShowAutoUIUpgrade());
        }

        /// <summary>
        /// Forces a garbage collection and then waits three end-of-frame points. Nothing follows
        /// the waits.
        /// </summary>
        private IEnumerator ShowAutoUIUpgrade()
        {
            GC.Collect();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Close the Upgrade group
        /// </summary>
        public void CloseGroupUpgrade()
        {
            ZUIManager.Instance.Back();
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }

        public void ScrollToPlaneSaveUnlock()
        {
            // The try-play flag is cleared before the plane selection opens, and -1 is passed to
            // OpenSelectPlane as it stands.
            StepBarSelectPlane.isTryPlayGame = false;
            SgkSingleton<StepBarSelectPlane>.Instance.OpenSelectPlane(-1);
        }

        /// <summary>
        /// Use this method to access the Shop.
        /// </summary>
        public void OpenShopGemByPopup()
        {
            popupChooseScript.ButtonAddGem();
            FirebaseLogger.LogButtonClick("Menu", "Open_Shop_From_UI_Upgrade");
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }

        /// <summary>
        /// Use this method to access the Shop.
        /// </summary>
        public void OpenShopGoldByPopup()
        {
            popupChooseScript.ButtonAddStar();
            FirebaseLogger.LogButtonClick("Menu", "Open_Shop_From_UI_Upgrade");
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }

        //Open Popup Not Enough Money.
        public void ActivePopUpNotEnoughMoney(int currency)
        {
            // 0 opens the gold popup and 1 opens the gem popup. Any other value opens nothing.
            // OnClickBuyItem passes 0.
            switch (currency)
            {
                case 0:
                    ZUIManager.Instance.OpenPopup(popupNotEnoughGold);
                    break;
                case 1:
                    ZUIManager.Instance.OpenPopup(popupNotEnoughGem);
                    break;
            }
        }

        public void DeactivePopUpNotEnoughGem()
        {
            ZUIManager.Instance.ClosePopup(popupNotEnoughGem);
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }

        public void DeactivePopUpNotEnoughGold()
        {
            ZUIManager.Instance.ClosePopup(popupNotEnoughGold);
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }

        public void OnClickButtonBack()
        {
            ZUIManager.Instance.Back();
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }

        public void OnClickOpenWingManPanel()
        {
            ZUIManager.Instance.OpenPopup(wingManPanel.GetComponent<Popup>());
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }

        public void ButtonWingmanStatus(int indexPlane, bool active)
        {
            // Every wingman button gets the same state, and the panel receives the opposite flag.
            foreach (GameObject item in btnWingmanButtons)
            {
                item.SetActive(active);
            }
            wingManPanel.UpdateWingmanStatus(indexPlane, !active);
        }

        public void PlaySoundClick()
        {
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }

        /// <summary>
        /// Fills and opens the buy popup of a power-up, priced in gold.
        /// </summary>
        public void ActivePopupItem(string name, Sprite icon, int starPrice, Action onBought)
        {
            txtTitlePopupUpgrade.text = name;
            // The description field shows the price as a number, not a text.
            txtDescriptPopupUpgrade.text = starPrice.ToString();
            imgIconPopupUpgrade.sprite = icon;
            itemPrice = starPrice;
            onItemBought = onBought;
            ZUIManager.Instance.OpenPopup(popupBuyItem);
        }

        /// <summary>
        /// The buy popup's button.
        /// </summary>
        public void OnClickBuyItem()
        {
            // Example: with 500 stars and a price of 300, 300 stars are deducted, the popup closes
            // and the callback runs. With 200 stars, the not-enough-gold popup opens and the buy
            // popup stays open.
            if (GameUnit.Instance.StarNumber >= itemPrice)
            {
                GameUnit.Instance.MinusStar(itemPrice);
                ZUIManager.Instance.ClosePopup(popupBuyItem);
                onItemBought();
            }
            else
            {
                ActivePopUpNotEnoughMoney(0);
            }
        }

        #region FirstTimeReward

        public void ShowPopupIfFirstTime()
        {
            // 0 means the reward has not been claimed. AddFreeGem sets the flag to 1, so the popup
            // shows only until it is claimed.
            if (ClientDataCache.First_Time_Free_Gems == 0)
            {
                // Esc-as-back is turned off at once, before the one-second delay, and stays off
                // until AddFreeGem turns it back on.
                ZUIManager.Instance.EscIsBack = false;
                Timing.CallDelayed(1f, () =>
                {
                    ZUIManager.Instance.OpenPopup(popupRewardFirstTimeFreeGem);
                });
            }
        }

        public void AddFreeGem(int amout)
        {
            ZUIManager.Instance.EscIsBack = true;
            // The claim is recorded before the gems are added.
            ClientDataCache.First_Time_Free_Gems = 1;
            ZUIManager.Instance.ClosePopup(popupRewardFirstTimeFreeGem);
            PersistentSingleton<GameUnit>.Instance.AddGem(amout);
            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
        }

        #endregion
    }
}
