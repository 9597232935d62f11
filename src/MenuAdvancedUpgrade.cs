/*
 * Controls the advanced upgrade menu. It shows or hides the weapon previews, sends the player to
 * the shop's pack list, and grants a one-time gem-and-module reward through a popup. Every
 * preview's Animator gets the controller for the chosen aircraft, first in Start and again on each
 * AirCraftHandler.OnCurrentAircraftChange; OnDestroy removes that subscription. The one-time state
 * lives in ClientDataCache.Menu_AdvancedUpgrade_First_Time, which is 0 until the reward is claimed
 * and 1 after.
 */
using MEC;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System;
using Elite.Data;
using Squadron1943;

public class MenuAdvancedUpgrade : MonoBehaviour {
	
	public GameObject[] previewWeapons;
    public ShowPopUpChoose showPopupChoose;
    public Popup popupNotEnoughModule;
    public Popup popupNotEnoughGem;
    public Popup popupRewardFirstTimeAdvanced;
    public Text textRewardGem;
    public Text textRewardModule;

    public RuntimeAnimatorController[] animators;
    public AdvancedUpgradeUITab [] listAdvancedTab;


    /// <summary>
    /// Fixed amounts, shown in the popup by UpdateUIPopup and granted by
    /// ClaimFirstTimeAdvancedReward.
    /// </summary>
    int rewardGem = 100;
    int rewardModule = 300;
    private void Start()
    {
        UpdateUIPopup();
        SetAnimatorControllerPlane();
        AirCraftHandler.OnCurrentAircraftChange += SetAnimatorControllerPlane;
    }

    private void OnDestroy()
    {
        AirCraftHandler.OnCurrentAircraftChange -= SetAnimatorControllerPlane;
    }

    public void ActivePreviewObjects()
    {
        for (int i=0; i< previewWeapons.Length; i++)
        {
            previewWeapons[i].SetActive(true);
        }
    }

    public void UnactivePreviewObjects()
    {
        for (int i = 0; i < previewWeapons.Length; i++)
        {
            previewWeapons[i].SetActive(false);
        }
    }

    public void DeactivePopUpNotEnoughModule()
    {
        ZUIManager.Instance.ClosePopup(popupNotEnoughModule);
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    public void GoShopTabModule()
    {
        // ForceToBack is set only when the current menu is not already MenuShop, before the shop
        // is opened and its pack type chosen.
        if (ZUIManager.Instance.CurActiveMenu.name.Equals("MenuShop") == false)
        {
            ZUIManager.Instance.ForceToBack = true;
        }
        ZUIManager.Instance.OpenMenu("MenuShop");
        showPopupChoose.TypePackShop(3);
        ScrollMenuManager.Instance.SetScrollMenuWhenGoToShop();
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    public void ShowPopupIfFirstTime()
    {
        // The popup opens after a one-second MEC delay. The flag changes only on claim, so every
        // call before the reward is claimed schedules the popup again.
        if (ClientDataCache.Menu_AdvancedUpgrade_First_Time == 0)
        {
            Timing.CallDelayed(1f, () => {
                ZUIManager.Instance.OpenPopup(popupRewardFirstTimeAdvanced);
            });
        }
    }

    public void ClaimFirstTimeAdvancedReward()
    {
        ZUIManager.Instance.EscIsBack = true;
        GameUnit.Instance.AddGem(rewardGem);
        GameUnit.Instance.AddModule(rewardModule);
        ZUIManager.Instance.ClosePopup(popupRewardFirstTimeAdvanced);
        ClientDataCache.Menu_AdvancedUpgrade_First_Time = 1;
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    private void UpdateUIPopup()
    {
        textRewardGem.text = rewardGem.ToString();
        textRewardModule.text = rewardModule.ToString();
    }

    private void SetAnimatorControllerPlane()
    {
        // The chosen aircraft enum is used as an index into animators. A type at or beyond the
        // array length leaves every preview's controller unchanged.
        int type = (int)AirCraftHandler.Instance.GetChoosingAirCraft();
        if (type < animators.Length)
        {
            for (int i = 0; i < previewWeapons.Length; i++)
            {
                // Each preview object needs an Animator on itself or a child for this assignment.
                Animator animatorPlane = previewWeapons[i].GetComponentInChildren<Animator>();
                animatorPlane.runtimeAnimatorController = animators[type];
            }
        }
    }
}
