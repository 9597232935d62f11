/*
 * Drives one in-app purchase offer: the normal, sale-off and big-sale buttons each send their
 * package name to IAPController with the manager's callback, and the sale visuals are switched by
 * events from an IAPTimeManager on the same GameObject. Each activation method adds ActiveSaleOff
 * or ActiveBigSale, plus DeActiveSaleOff, to the time manager at most once, guarded by _subCount,
 * and then starts the matching timer. OnDestroy removes those handlers again, using _isBigSaleOff
 * to pick the begin event that was used. For aircraft offers, Start locks the purchase if the
 * plane is already unlocked and listens for unlocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elite.Data;
using UnityEngine;
using UnityEngine.UI;
using War;
using Sirenix.OdinInspector;

public class IAPUnit : MonoBehaviour
{
    /// <summary>
    /// Sent to IAPController.Purchase by Purchase; the other two package names are used the same
    /// way by their own buttons.
    /// </summary>
    [PropertyTooltip("Unique Packagename buy, it's reference to IAP. Be careful")]
    public string namePackage;

    [PropertyTooltip("Unique Packagename Sale Off buy, it's reference to IAP. Be careful")]
    public string namePackageSaleOff;

    /// <summary>
    /// PurchaseBigSale skips the purchase call when this is empty.
    /// </summary>
    [PropertyTooltip("Unique Packagename BigSale buy, it's reference to IAP. Be careful")]
    [ShowIf("haveExtraEvent", true)]
    public string namePackageBigSale;

    /// <summary>
    /// When false, ActiveBigSale falls back to the ordinary sale-off layout.
    /// </summary>
    public bool haveExtraEvent;

    /// <summary>
    /// When false, ActiveSale and ActiveOthers fire TimedOut and disable the time manager instead
    /// of counting down.
    /// </summary>
    [PropertyTooltip("As usual, this IAP unit can use time to count")]
    public bool useTimeManager = true;

    public IAPType type = IAPType.AirCaft;

    [ShowIf("type", IAPType.AirCaft)]
    public AirCraftKind typeAirCraft = AirCraftKind.F100;

    /// <summary>
    /// Set only on the first subscription made by ActiveBigSaleTime; OnDestroy reads it to decide
    /// whether to detach from TimeBeginBigSale or TimeBeginRun.
    /// </summary>
    private bool _isBigSaleOff;

    /// <summary>
    /// Set by BuySuccess and never cleared in this class.
    /// </summary>
    [HideInInspector]
    public bool purchased = false;

    [HideInInspector]
    public IAPManager manager;

    private IAPTimeManager timeManager;

    [Space(5)]
    [Header("UI")]
    public Button buttonPurchase;
    public Button buttonPurchaseSaleOff;

    [ShowIf("haveExtraEvent", true)]
    public Button buttonPurchaseBigSale;
    public GameObject saleOffObj;

    [ShowIf("haveExtraEvent", true)]
    public GameObject bigSaleOffObj;

    public GameObject extendObj1;

    [ShowIf("haveExtraEvent", true)]
    public GameObject extendObj2;

    /// <summary>
    /// Stays at 0 or 1 so handlers are added once. Whichever activation runs first picks the begin
    /// handler; later activations only restart the timer.
    /// </summary>
    private int _subCount = 0;

    /// <summary>
    /// Raised first in DeActiveSaleOff, before the sale visuals are reset.
    /// </summary>
    public Action TimedOutSaleOff = null;

    #region Unity

    /// <summary>
    /// Runs before Start. If an activation comes while this is still unset, ActiveSale and
    /// ActiveSaleUnique wait three frames before checking timeManager again.
    /// </summary>
    private void OnEnable()
    {
        if (!timeManager)
        {
            timeManager = GetComponent<IAPTimeManager>();
        }
    }

    // Use this for initialization
    void Start()
    {
        buttonPurchase.onClick.AddListener(Purchase);
        buttonPurchaseSaleOff.onClick.AddListener(PurchaseSaleOff);

        // The big-sale button is optional, unlike the other two buttons, which are used without
        // null checks.
        if (buttonPurchaseBigSale != null)
        {
            buttonPurchaseBigSale.onClick.AddListener(PurchaseBigSale);
        }

        // For an aircraft that is already unlocked, SetData locks the offer before any sale can be
        // activated.
        SetData();

        if (type == IAPType.AirCaft)
        {
            // This static subscription is removed in OnDestroy under the same type check.
            AirCraftHandler.UnlockAirCraftSuccess += OnUnlockAircaft;
        }
        else if (type == IAPType.StarterPack && ClientDataCache.CheckBuyStarterPack == 1)
        {
            buttonPurchase.interactable = false;
            buttonPurchaseSaleOff.interactable = false;
        }
    }

    #endregion

    #region Action Time Sale

    /// <summary>
    /// Swaps the normal button for the sale-off button and its banner.
    /// </summary>
    private void ActiveSaleOff()
    {
        saleOffObj.SetActive(true);
        buttonPurchaseSaleOff.gameObject.SetActive(true);
        if (extendObj1)
        {
            extendObj1.SetActive(true);
        }

        buttonPurchase.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the big-sale button in place of the normal one; the sale-off button is left as it is.
    /// </summary>
    private void ActiveBigSale()
    {
        if (!haveExtraEvent)
        {
            ActiveSaleOff();
            return;
        }

        if (bigSaleOffObj)
            bigSaleOffObj.SetActive(true);
        if (buttonPurchaseBigSale)
            buttonPurchaseBigSale.gameObject.SetActive(true);

        if (extendObj2)
        {
            extendObj2.SetActive(true);
        }

        buttonPurchase.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides both sale variants, so the one TimedOut handler serves either activation, and shows
    /// the normal button again.
    /// </summary>
    private void DeActiveSaleOff()
    {
        TimedOutSaleOff?.Invoke();

        saleOffObj.SetActive(false);
        if (bigSaleOffObj)
            bigSaleOffObj.SetActive(false);
        buttonPurchaseSaleOff.gameObject.SetActive(false);
        if (buttonPurchaseBigSale)
            buttonPurchaseBigSale.gameObject.SetActive(false);

        if (extendObj1)
        {
            extendObj1.SetActive(false);
        }

        if (extendObj2)
        {
            extendObj2.SetActive(false);
        }

        buttonPurchase.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same hiding as DeActiveSaleOff, but it also hides the normal button and does not raise
    /// TimedOutSaleOff.
    /// </summary>
    public void DismissAll()
    {
        saleOffObj.SetActive(false);
        if (bigSaleOffObj)
            bigSaleOffObj.SetActive(false);
        buttonPurchaseSaleOff.gameObject.SetActive(false);
        if (buttonPurchaseBigSale)
            buttonPurchaseBigSale.gameObject.SetActive(false);

        if (extendObj1)
        {
            extendObj1.SetActive(false);
        }

        if (extendObj2)
        {
            extendObj2.SetActive(false);
        }

        buttonPurchase.gameObject.SetActive(false);
    }

    #endregion

    private void OnDestroy()
    {
        if (type == IAPType.AirCaft)
        {
            AirCraftHandler.UnlockAirCraftSuccess -= OnUnlockAircaft;
        }

        // Detaches only if an activation subscribed. Otherwise the time manager could keep calling
        // into this destroyed component.
        if (timeManager && _subCount == 1)
        {
            if (_isBigSaleOff)
            {
                timeManager.TimeBeginBigSale -= ActiveBigSale;
            }
            else
            {
                timeManager.TimeBeginRun -= ActiveSaleOff;
            }

            timeManager.TimedOut -= DeActiveSaleOff;
            _subCount = 0;
        }
    }

    #region Setup

    private void SetData()
    {
        // Only aircraft offers need setup; other types pass through.
        switch (type)
        {
            case IAPType.AirCaft:
                var plane = PersistentSingleton<AirCraftHandler>.Instance.GetAirCraft(typeAirCraft);
                if (plane.isUnlocked)
                {
                    DisableIAP();
                }

                break;
        }
    }

    #endregion

    #region Action

    public void Purchase()
    {
        if (manager)
        {
            PersistentSingleton<IAPController>.Instance.Purchase(namePackage, manager.callbackIAP);
        }
        else
        {
            War.Logger.Log("IAP Manager is not set ref for this object: " + gameObject.name);
        }

        // The click sound plays even when no purchase is sent.
        SoundBase.instance.ClickActionSound();
    }

    public void PurchaseSaleOff()
    {
        if (manager)
        {
            PersistentSingleton<IAPController>.Instance.Purchase(namePackageSaleOff, manager.callbackIAP);
        }
        else
        {
            War.Logger.Log("IAP Manager is not set ref for this object: " + gameObject.name);
        }

        SoundBase.instance.ClickActionSound();
    }

    public void PurchaseBigSale()
    {
        if (manager)
        {
            if (!string.IsNullOrEmpty(namePackageBigSale))
            {
                PersistentSingleton<IAPController>.Instance.Purchase(namePackageBigSale, manager.callbackIAP);
            }
        }
        else
        {
            War.Logger.Log("IAP Manager is not set ref for this object: " + gameObject.name);
        }

        SoundBase.instance.ClickActionSound();
    }

    /// <summary>
    /// Offers of type Other keep their buttons clickable after a purchase.
    /// </summary>
    public void BuySuccess()
    {
        purchased = true;

        if (type != IAPType.Other)
        {
            buttonPurchase.interactable = false;
            buttonPurchaseSaleOff.interactable = false;
        }
    }

    /// <summary>
    /// Example with useTimeManager false: pivot 2 shows the sale-off layout at once, while pivot 0
    /// or 1 fires TimedOut and disables the time manager.
    /// </summary>
    public void ActiveSale(int pivot = 0)
    {
        if (useTimeManager)
        {
            if (timeManager)
            {
                if (_subCount == 0)
                {
                    timeManager.TimeBeginRun += ActiveSaleOff;
                    timeManager.TimedOut += DeActiveSaleOff;
                    _subCount = 1;
                }

                timeManager.ActiveTimeSale();
            }
            else
            {
                // Retried after three frames; WaitActive repeats the useTimeManager branch, but
                // without the pivot check.
                StartCoroutine(WaitActive());
            }
        }
        else
        {
            if (pivot > 1)
            {
                ActiveSaleOff();
            }
            else
            {
                if (timeManager)
                {
                    // Reaches DeActiveSaleOff only if an earlier activation subscribed it;
                    // otherwise this only notifies other listeners.
                    timeManager.TimedOut?.Invoke();
                    timeManager.enabled = false;
                }
                else
                {
                    StartCoroutine(WaitActive());
                }
            }
        }
    }

    /// <summary>
    /// Always waits three frames before it starts the unique-item timer.
    /// </summary>
    public void ActiveSaleUnique()
    {
        StartCoroutine(WaitActiveUnique());
    }

    /// <summary>
    /// Unlike ActiveSale, this does not retry when the time manager is missing; the call then has
    /// no effect.
    /// </summary>
    public void ActiveOthers()
    {
        if (useTimeManager)
        {
            if (timeManager)
            {
                if (_subCount == 0)
                {
                    timeManager.TimeBeginRun += ActiveSaleOff;
                    timeManager.TimedOut += DeActiveSaleOff;
                    _subCount = 1;
                }

                timeManager.InitTimeNotesIfHave();
            }
        }
        else
        {
            if (timeManager)
            {
                timeManager.TimedOut?.Invoke();
                timeManager.enabled = false;
            }
        }
    }

    /// <summary>
    /// The extended maximum time is set before the big-sale timer starts. Without a time manager,
    /// nothing happens.
    /// </summary>
    public void ActiveBigSaleTime(int time)
    {
        if (timeManager)
        {
            if (_subCount == 0)
            {
                _isBigSaleOff = true;
                timeManager.TimeBeginBigSale += ActiveBigSale;
                timeManager.TimedOut += DeActiveSaleOff;
                _subCount = 1;
            }

            timeManager.SetMaxTimeExtend(time);
            timeManager.InitBigTimeSale();
        }
    }

    #endregion

    #region Display

    /// <summary>
    /// Leaves the normal button showing but not clickable, hides all sale visuals and stops the
    /// timer.
    /// </summary>
    public void DisableIAP()
    {
        buttonPurchase.gameObject.SetActive(true);
        buttonPurchaseSaleOff.gameObject.SetActive(false);
        if (buttonPurchaseBigSale)
            buttonPurchaseBigSale.gameObject.SetActive(false);
        saleOffObj.SetActive(false);
        if (bigSaleOffObj)
            bigSaleOffObj.SetActive(false);
        buttonPurchase.interactable = false;
        buttonPurchaseSaleOff.interactable = false;
        if (buttonPurchaseBigSale)
            buttonPurchaseBigSale.interactable = false;

        timeManager?.DeActiveTime();
    }

    #endregion

    #region Coroutine

    IEnumerator WaitActive()
    {
        // Three end-of-frame waits give OnEnable time to cache the time manager.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        if (timeManager)
        {
            if (useTimeManager)
            {
                if (_subCount == 0)
                {
                    timeManager.TimeBeginRun += ActiveSaleOff;
                    timeManager.TimedOut += DeActiveSaleOff;
                    _subCount = 1;
                }

                timeManager.ActiveTimeSale();
            }
            else
            {
                timeManager.TimedOut?.Invoke();
                timeManager.enabled = false;
            }
        }
    }

    IEnumerator WaitActiveUnique()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        if (timeManager)
        {
            if (_subCount == 0)
            {
                timeManager.TimeBeginRun += ActiveSaleOff;
                timeManager.TimedOut += DeActiveSaleOff;
                _subCount = 1;
            }

            timeManager.InitTimeUniqueItem();
        }
    }

    #endregion

    private void OnUnlockAircaft(AirCraftKind kind)
    {
        // Records any unlocked aircraft kind, not only typeAirCraft.
        ClientDataCache.KeySavePlane = (int)kind;
    }
}
