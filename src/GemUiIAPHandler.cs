/*
 * Picks one gem pack from the sibling IAPManager's list to put on sale, based on the days since a
 * saved sale date and whether the player bought the previous sale pack. The first enable after a
 * disable runs CheckCanSale, which returns unless the highest normal-mode level is at least 10,
 * and then ChangeNextSale. ChangeNextSale keeps the current sale, starts a new one through
 * CreateNewSale, or starts a first one. BuySuccessfull from IAPManager marks the sale pack as
 * bought in a per-index dictionary, which is saved under "GemDictionary" on pause and quit.
 * SaleOff tells listeners whether a sale badge should show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.Linq;
using BayatGames.SaveGamePro;


#region Auto Add Component


#endregion

[RequireComponent(typeof(IAPManager))]
public class GemUiIAPHandler : MonoBehaviour
{
    #region Check Can Sale Off Part

    /// <summary>
    /// Chance that CreateNewSale moves the index in its favored direction; with 0.8, a roll of 0.8
    /// or lower counts as success.
    /// </summary>
    [Range(0, 1f)] public float maxPercentCheck = .8f;
    /// <summary>
    /// Minimum overDays, as ChangeNextSale computes it, before a new sale starts when the last sale
    /// pack was bought.
    /// </summary>
    [Range(2, 5)] public int daysShowIfBuy = 2;
    /// <summary>
    /// Minimum overDays before a new sale starts when the last sale pack was not bought.
    /// </summary>
    [Range(1, 3)] public int daysShowIfDontBuy = 1;

    private bool _isSaleOff = true;

    #endregion

    #region Sale Off Part

    private IAPManager _manager;
    private IAPUnit _currentIAPSaleOff;
    private int _maxGemUnit;

    #endregion

    /// <summary>
    /// _Key[int] is index - _Value[bool] is isBuy
    /// </summary>
    private Dictionary<int, bool> _savedStateBuyDictionary = new Dictionary<int, bool>();

    /// <summary>
    /// Index into both listIAP and the dictionary; it starts at 2 unless a loaded dictionary marks
    /// a lower bought index.
    /// </summary>
    private int _currentItemIndex = 2;
    private bool _isLastBuySomething;
    /// <summary>
    /// Static, so it is shared by every instance; it is 1 while TimedOutSaleOffEvent is subscribed,
    /// which stops a second subscription.
    /// </summary>
    private static int _subCount = 0;
    /// <summary>
    /// Static flag set after OnEnable runs the sale check and cleared by OnDisable, so the check
    /// runs once per enable.
    /// </summary>
    private static int _checkOnce = 0;

    public void Awake()
    {
        _manager = GetComponent<IAPManager>();
        // Count taken once in Awake, used as the bound for clamping and for the generated keys 0
        // to count minus 1.
        _maxGemUnit = _manager.listIAP.Count;
    }

    public void OnEnable()
    {
        if (_checkOnce == 0)
        {
            War.Logger.Log("Check can sale");
            CheckCanSale();
            _checkOnce = 1;
        }
    }

    public void OnDisable()
    {
        _checkOnce = 0;
    }

    /// <summary>
    /// This is unity event - if your event is not a unity event plz inject here
    /// </summary>
    public void InitCheckHandler()
    {
        GenerateDictionary(false);
        CheckSaleOff();
    }

    public void Start()
    {
        _manager.BuySuccessfull += BuySuccessfullEvent;
    }

    public void OnDestroy()
    {
        _manager.BuySuccessfull -= BuySuccessfullEvent;
        // The timeout handler is removed only while a sale unit is set and the handler is counted
        // as subscribed.
        if (_isSaleOff && _currentIAPSaleOff && _subCount == 1)
        {
            _currentIAPSaleOff.TimedOutSaleOff -= TimedOutSaleOffEvent;
            _subCount = 0;
        }
    }

    /// <summary>
    /// With temp true it adds a false entry for each pack; Add throws on existing keys, and each
    /// caller reaches this only when the dictionary is empty. With temp false it loads saved state
    /// and makes the lowest bought index current.
    /// </summary>
    private void GenerateDictionary(bool temp = true)
    {
        if (temp)
        {
            for (int i = 0; i < _maxGemUnit; i++)
            {
                _savedStateBuyDictionary.Add(i, false);
            }
        }
        else
        {
            SaveGame.LoadInto("GemDictionary", _savedStateBuyDictionary);
            if (_savedStateBuyDictionary.Count == 0)
            {
                GenerateDictionary(true);
            }
            else
            {
                // Reads keys 0 to Count minus 1 by index, so the saved keys must run contiguously
                // from 0.
                for (int i = 0; i < _savedStateBuyDictionary.Count; i++)
                {
                    if (_savedStateBuyDictionary[i])
                    {
                        _currentItemIndex = i;
                        _isLastBuySomething = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Xac nhan xem co dung can sale khong trc khi danh gia ngay
    /// </summary>
    private void CheckCanSale()
    {
        int levelHighest = ClientDataCache.LevelHighestNormalMode;
        if (levelHighest < 10) return;
        ChangeNextSale();
    }

    private void ChangeNextSale()
    {
        string lastDate = string.Empty;
        if (SaveGame.Exists("DaySaleGem"))
        {
            lastDate = ClientDataCache.LastDaySaleGem;
        }

        //check
        if (!string.IsNullOrEmpty(lastDate))
        {
            // The "O" round-trip format matches what ResetOldStateAndSaveLastDay writes.
            var oldDate = DateTime.ParseExact(lastDate, "O", CultureInfo.InvariantCulture);
            var currentDate = DateTime.Now;
            var intervalDate = currentDate - oldDate;
            // Whole days minus one; 50 hours gives 2.08, then 2, then 1, while 30 hours gives 0.
            // Abs makes a saved date in the future count the same as a past one.
            var overDays = (int) (Math.Abs(intervalDate.TotalHours) / 24f) - 1;
            // Inside the first 48 hours the current pack's sale is kept through ActiveSaleUnique
            // instead of a new one.
            if (overDays <= 0)
            {
                _currentIAPSaleOff = _manager.listIAP[_currentItemIndex];
                if (_currentIAPSaleOff)
                {
                    _currentIAPSaleOff.ActiveSaleUnique();
                    if (_subCount == 0)
                    {
                        _currentIAPSaleOff.TimedOutSaleOff += TimedOutSaleOffEvent;
                        _subCount = 1;
                    }
                }

                return;
            }

            // If overDays is positive but below the threshold, for example 1 against daysShowIfBuy
            // of 2, nothing is activated.
            if (_isLastBuySomething)
            {
                if (overDays >= daysShowIfBuy)
                {
                    CreateNewSale();
                }
            }
            else
            {
                if (overDays >= daysShowIfDontBuy)
                {
                    CreateNewSale(false);
                }
            }
        }
        else
        {
            // With no saved date, the first sale uses the current index.
            _currentIAPSaleOff = _manager.listIAP[_currentItemIndex];
            if (_currentIAPSaleOff)
            {
                _isSaleOff = true;
                _currentIAPSaleOff.ActiveSale(0);
                if (_subCount == 0)
                {
                    _currentIAPSaleOff.TimedOutSaleOff += TimedOutSaleOffEvent;
                    _subCount = 1;
                }
            }
            else
            {
                War.Logger.LogError(
                    "Current IAP Unit was not found or smt. Plz check out in GEM UI IAP HANDLER");
            }
        }
    }

    /// <summary>
    /// gửi call back cho đĩa gem xem mặc định khi mở lên có nổi ko
    /// </summary>
    private void CheckSaleOff()
    {
        int levelHighest = ClientDataCache.LevelHighestNormalMode;
        if (levelHighest < 10) return;
        bool result = false;
        var saleUnits = GetComponentsInChildren<IAPTimeManager>(true);
        for (int i = 0; i < saleUnits.Length; i++)
        {
            // Stops at the first child unit whose QuickCheck passes.
            if (saleUnits[i].QuickCheck())
            {
                result = true;
                break;
            }
        }

        SaleOff?.Invoke(result);
    }

    private void CreateNewSale(bool isBuyBefore = true)
    {
        // On success, a buy moves the index up and no buy moves it down; failure reverses this.
        // For example, index 2 after a buy with a roll of 0.5 against 0.8 becomes 3.
        bool isSuccess = IsWithinPercent(maxPercentCheck);

        if (isSuccess)
        {
            if (isBuyBefore)
            {
                _currentItemIndex++;
            }
            else
            {
                _currentItemIndex--;
            }
        }
        else
        {
            if (isBuyBefore)
            {
                _currentItemIndex--;
            }
            else
            {
                _currentItemIndex++;
            }
        }

        // The stepped index is clamped into 0 to _maxGemUnit - 1 before it reads the dictionary or
        // listIAP.
        if (_currentItemIndex >= _maxGemUnit)
        {
            _currentItemIndex = _maxGemUnit - 1;
        }

        if (_currentItemIndex < 0)
        {
            _currentItemIndex = 0;
        }

        if (_savedStateBuyDictionary.Count == 0)
        {
            GenerateDictionary(false);
        }

        if (_savedStateBuyDictionary[_currentItemIndex])
        {
            // Takes the first entry whose value is false. When every entry is true, no new sale is
            // made.
            var closetOutput = _savedStateBuyDictionary.Where(x => x.Value == false).FirstOrDefault();
            // Checked apart from FirstOrDefault, which yields a default pair with key 0 when
            // nothing matches.
            if (_savedStateBuyDictionary.ContainsValue(false))
            {
                _currentItemIndex = closetOutput.Key;
            }
            else
            {
                return;
            }
        }

        _currentIAPSaleOff = _manager.listIAP[_currentItemIndex];
        if (_currentIAPSaleOff)
        {
            _isSaleOff = true;
            _currentIAPSaleOff.ActiveSale(0);
            if (_subCount == 0)
            {
                _currentIAPSaleOff.TimedOutSaleOff += TimedOutSaleOffEvent;
                _subCount = 1;
            }
        }
        else
        {
            War.Logger.LogError(
                "Current IAP Unit was not found or smt. Plz check out in GEM UI IAP HANDLER");
        }
    }


    /// <summary>
    /// gửi di bao đóng đĩa gem icon
    /// </summary>
    private void TimedOutSaleOffEvent()
    {
        // Clears the sale flag, tells listeners to hide, and unsubscribes only if counted as
        // subscribed.
        _isSaleOff = false;
        SaleOff?.Invoke(false);
        if (_subCount == 1)
        {
            _currentIAPSaleOff.TimedOutSaleOff -= TimedOutSaleOffEvent;
            _subCount = 0;
        }
    }

    private void BuySuccessfullEvent(int index)
    {
        // Only a purchase of the pack currently on sale, while a sale is active, is recorded.
        if (_isSaleOff)
        {
            if (index == _currentItemIndex)
            {
                // A sale started with no dictionary made or loaded gets every pack first, so the
                // saved keys run from 0.
                if (_savedStateBuyDictionary.Count == 0) GenerateDictionary();
                _savedStateBuyDictionary[_currentItemIndex] = true;
                _isLastBuySomething = true;
            }
        }
    }

    /// <summary>
    /// Clears the current pack's bought flag; with temp false it also stores the current time in
    /// the format ChangeNextSale parses.
    /// </summary>
    private void ResetOldStateAndSaveLastDay(bool temp = true)
    {
        _isLastBuySomething = false;
        _savedStateBuyDictionary[_currentItemIndex] = false;
        if (!temp)
        {
            string dayTillNow = DateTime.Now.ToString("O");
            ClientDataCache.LastDaySaleGem = dayTillNow;
        }
    }

    private void SaveDictionary(bool temp = false)
    {
        // Pause and quit call with the default false, so both write.
        if (temp) return;
        SaveGame.Save("GemDictionary", _savedStateBuyDictionary);
    }


    public Action<bool> SaleOff;

    private bool IsWithinPercent(float percent)
    {
        percent = Mathf.Clamp01(percent);
        // Unity's float Range includes both ends, so a percent of 1 always passes.
        var tempRandom = UnityEngine.Random.Range(0f, 1f);
        return tempRandom <= percent;
    }


    private void OnApplicationPause(bool pause)
    {
        // Saves only when entering pause, not on resume.
        if (pause)
        {
            SaveDictionary();
        }
    }

    private void OnApplicationQuit()
    {
        SaveDictionary();
    }
}
