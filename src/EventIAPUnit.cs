/*
 * Drives a purchase button for an event package. A click sends namePackage to IAPController along
 * with a callback. On success the callback either adds valueItem to the event item count or
 * unlocks an aircraft and grants gems and gold. The button is disabled when the event system is
 * not initialized, when the event has timed out, or when a bundle's aircraft is already unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using JsonFx.Json;
using UniRx;
using Elite.Data;
using ZenveZa;
using Firebase.Analytics;
using Sirenix.OdinInspector;

public class EventIAPUnit : MonoBehaviour
{
    public int valueItem;
    [Tooltip("Unique Packagename buy, it's reference to IAP. Be careful")]
    public string namePackage;
    public DetailEventItem detail;

    [HideIf("isBuyEventItem", true)] 
    public int numberOfGem = 200;
    [HideIf("isBuyEventItem", true)] 
    public int numberOfGold = 10000;
    [HideIf("isBuyEventItem", true)] 
    public AirCraftKind aircraft = AirCraftKind.Osprey;
    
    public bool isBuyEventItem = true;

    private Button _selfButton;

    private UnityAction<string> callback;

    private int _subCount;

    void Awake()
    {
        _selfButton = GetComponent<Button>();
    }

    void Start()
    {
        // Bundles whose aircraft is already owned stay disabled and never get a click listener.
        if (!isBuyEventItem && AirCraftHandler.Instance.GetAirCraft(aircraft).isUnlocked)
        {
            _selfButton.interactable = false;
            return;
        }
        
        
        _selfButton.onClick.RemoveAllListeners();
        _selfButton.onClick.AddListener(Purchase);

        // _subCount makes sure OnBuySuccessfully is added to the callback at most once and is
        // removed once in OnDestroy.
        if (_subCount == 0)
        {
            callback += OnBuySuccessfully;
            _subCount++;
        }
    }

    private void OnEnable()
    {
        if (EventInit.IsInitialized)
        {
            if (EventInit.Instance.TimedOutEvent)
            {
                if(_selfButton.interactable)
                    _selfButton.interactable = false;
            }
        }
        else
        {
            if (_selfButton.interactable)
                _selfButton.interactable = false;
        }
    }

    void OnDestroy()
    {
        if (_subCount == 1)
        {
            callback -= OnBuySuccessfully;
            _subCount--;
        }
    }

    public void Purchase()
    {
        if (!string.IsNullOrEmpty(namePackage))
        {
            IAPController.Instance.Purchase(namePackage, callback);
        }
        else War.Logger.LogWarning("Event IAP name package is null or empty");

        SoundBase.instance.ClickActionSound();
    }

    void OnBuySuccessfully(string package)
    {
        // A purchase that completes while the event system is not initialized grants nothing.
        if (EventInit.IsInitialized)
        {
            if (isBuyEventItem)
            {
                EventInit.Instance.CurrentEventItem += valueItem;
            }
            else
            {
                AirCraftHandler.Instance.UnlockAirCraft(aircraft);
                GameUnit.Instance.AddGem(numberOfGem);
                GameUnit.Instance.AddStar(numberOfGold);
                
                // The aircraft is now owned, so the button is disabled here, as Start would do on
                // the next load.
                _selfButton.interactable = false;
            }
                

            if (detail)
            {
                detail.SetValue(valueItem);
            }
        }
    }
}
