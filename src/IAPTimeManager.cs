/*
 * Runs a saved countdown for an offer, keyed by uniqueID, and shows it as hours:minutes:seconds in
 * timeText. One of the Init methods, or ActiveTimeSale, reads the saved moment and decides whether
 * the offer is still running, starts a new cycle or has timed out. It then sets timer to the
 * remaining time and fires TimeBeginRun, TimeBeginBigSale or TimedOut. FixedUpdate counts timer
 * down and, at zero, hides the UI, fires TimedOut and deletes the big-sale and max-time keys.
 * SaveTime runs on disable, pause and quit and writes back the moment the current countdown
 * started, so the remaining time carries over to the next session.
 */
using System;
using System.Globalization;
using BayatGames.SaveGamePro;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A countdown is live only while _initialized is true and timeIsOut is false. Both flags are set
/// by the Init methods and cleared on timeout.
/// </summary>
public class IAPTimeManager : MonoBehaviour
{
    /// <summary>
    /// Start moment parsed from storage by InitTime, InitTimeNotesIfHave and InitTimeUniqueItem.
    /// </summary>
    private DateTime LastDateTime;
    private int totalSecond;
    public string uniqueID;

    private string _uniqueIDBigSale;
    private string _maxTimeUniqueID;
    private bool _isBigSaleTime;
    
    public Text timeText;
    public GameObject timeHolder;

    public bool requireDayTimeItself = true;
    [ShowIf("requireDayTimeItself", true)]
    public int dayNeedToCalc = 2;
    public int maxTime = 43200;
    /// <summary>
    /// Remaining time. It may be negative right after an Init method computes it, before any check
    /// on expiry.
    /// </summary>
    private TimeSpan timer;
    /// <summary>
    /// Snapshot of DateTime.Now, taken when an Init method starts. FixedUpdate and SaveTime also
    /// use it as a sign that some Init has run.
    /// </summary>
    private DateTime now;
    public Action TimeBeginRun;
    public Action TimeBeginBigSale;
    public Action TimedOut;
    private readonly string formatUpdateTextTimer = "{0:D2}:{1:D2}:{2:D2}";
    private bool timeIsOut;
    /// <summary>
    /// Limits the reset of timer to maxTime when a new cycle starts to once per component instance.
    /// </summary>
    private bool _reachedNew;
    private bool _initialized;
    /// <summary>
    /// When true, SaveTime writes only to the big-sale key and leaves uniqueID untouched.
    /// </summary>
    private bool _allowSaveBigTime = false;
    private void Awake()
    {
        // With no uniqueID every key would be empty or a bare suffix, so the whole GameObject is
        // switched off and the derived keys are never built.
        if (string.IsNullOrEmpty(uniqueID))
        {
            War.Logger.LogError(
                "Unique ID for iap time manager is null or smt. Plz check out");

            gameObject.SetActive(false);
            return;
        }
        // Derived keys; DeleteAllKey rebuilds them the same way.
        _uniqueIDBigSale = uniqueID + "_bigSale";
        _maxTimeUniqueID = uniqueID + "_maxTime";
    }

    /// <summary>
    /// Follows one of two rules. With requireDayTimeItself, the offer runs again on a repeating day
    /// cycle. Without it, an offer expired for more than two days starts a fresh countdown.
    /// </summary>
    private void InitTime()
    {
        now = DateTime.Now;
        string lastTime = string.Empty;
        if (SaveGame.Exists(uniqueID))
        {
            lastTime = ClientDataCache.GetLastTimeWithId(uniqueID);
        }
        bool isExpired = false;
        if (!string.IsNullOrEmpty(lastTime))
        {
            LastDateTime =
                DateTime.ParseExact(lastTime, "O", CultureInfo.InvariantCulture);
            // The stored value is the start moment, so the remaining time is start minus now plus
            // maxTime. Example: start at 10:00, now 13:00, maxTime 43200 gives -3h + 12h = 9h
            // left.
            timer = (LastDateTime - now).Add(TimeSpan.FromSeconds(maxTime));
            if (timer.TotalSeconds < 0)
            {
                if (!requireDayTimeItself)
                {
                    TimeSpan difference = now - LastDateTime;
                    // Whole days elapsed, truncated. For example, 50 hours gives 2.
                    int days = (int) (Math.Abs(difference.TotalHours) / 24);
                    if (days > 2)
                    {
                        timer = TimeSpan.FromSeconds(maxTime);
                        isExpired = false;

                        // Since timer equals maxTime here, the expression reduces to now. The new
                        // cycle is therefore recorded as starting at this moment.
                        string val = (now.Add(timer - TimeSpan.FromSeconds(maxTime))).ToString("O");
                        ClientDataCache.SetLastTimeWithId(uniqueID,val);
                    }
                    else
                    {
                        isExpired = true;
                    }
                }
                else
                {
                    isExpired = true;
                }

            }
        }
        else
        {
            // No saved start, so this is the first run. It begins a full countdown and records now
            // as its start.
            timer = TimeSpan.FromSeconds(maxTime);
            string val = (now.Add(timer - TimeSpan.FromSeconds(maxTime))).ToString("O");
            ClientDataCache.SetLastTimeWithId(uniqueID,val);
            
        }

        if (requireDayTimeItself)
        {
            // Read back from storage even when the else branch above has just written it. Every
            // path therefore parses a stored value.
            string lastTimeOnInit = ClientDataCache.GetLastTimeWithId(uniqueID);
            DateTime lastTimeDateTimeInit = DateTime.ParseExact(lastTimeOnInit, "O", CultureInfo.InvariantCulture);
            TimeSpan spanInit = now - lastTimeDateTimeInit;
            int days = (int) (Math.Abs(spanInit.TotalHours) / 24);
            // Within dayNeedToCalc days of the saved start, the result of the expiry check
            // decides.
            if (days <= dayNeedToCalc)
            {
                if (!isExpired)
                {
                    timeIsOut = false;
                    
                    timeText.gameObject.SetActive(true);
                    if (timeHolder)
                    {
                        timeHolder.SetActive(true);
                    }
                    
                    TimeBeginRun?.Invoke();
                }
                else
                {
                    TimedOutFunc();
                    return;
                }
            }
            else
            {
                // Past the window, the offer reappears on some days only. With dayNeedToCalc 2,
                // day 3 gives 2 % 2 == 0 and it runs, while day 4 gives 1 and it times out. A
                // dayNeedToCalc of 0 makes this modulo throw DivideByZeroException.
                int firstTime = days - 1;
            
                if (firstTime % dayNeedToCalc == 0)
                {
                    timeIsOut = false;
                    
                    timeText.gameObject.SetActive(true);
                    if (timeHolder)
                    {
                        timeHolder.SetActive(true);
                    }
                    
                    TimeBeginRun?.Invoke();
                    if (!_reachedNew)
                    {
                        // This restart keeps the stored start unchanged. A later SaveTime then
                        // stores a start computed from the reset timer.
                        timer = TimeSpan.FromSeconds(maxTime);
                        _reachedNew = true;
                    }
                }
                else
                {
                    TimedOutFunc();
                    return;
                }
            }

        }
        else
        {
            if (!isExpired)
            {
                timeIsOut = false;

                timeText.gameObject.SetActive(true);
                    
                if (timeHolder)
                {
                    timeHolder.SetActive(true);
                }
                    
                TimeBeginRun?.Invoke();
            }
            else
            {
                TimedOutFunc();
                return;
            }
        }

        // Set only on the running paths, since each timeout path returns first. FixedUpdate and
        // SaveTime ignore the component until this is set.
        _initialized = true;
    }

    #region BigSale

    /// <summary>
    /// Call this before InitBigTimeSale or InitOfferTime. It fixes maxTime for the sale and
    /// switches SaveTime to the big-sale key. The first call stores time. Later calls load the
    /// stored value, with 86400 used only when nothing is stored, so the duration stays the same
    /// across sessions.
    /// </summary>
    public void SetMaxTimeExtend(int time)
    {
        _allowSaveBigTime = true;
        if (!SaveGame.Exists(_maxTimeUniqueID))
        {
            maxTime = time;
            SaveGame.Save(_maxTimeUniqueID,time);
        }
        else
        {
            maxTime = SaveGame.Load(_maxTimeUniqueID, 86400);
        }
    }
    /// <summary>
    /// Same start-moment arithmetic as InitTime, but on the big-sale key. Zero remaining time
    /// counts as expired here.
    /// </summary>
    public void InitBigTimeSale()
    {
        now = DateTime.Now;
        string lastTime = string.Empty;
        if (SaveGame.Exists(_uniqueIDBigSale))
        {
            lastTime = ClientDataCache.GetLastTimeWithId(_uniqueIDBigSale);
        }
        if (!string.IsNullOrEmpty(lastTime))
        {
            DateTime lastTimeDateTime =
                DateTime.ParseExact(lastTime, "O", CultureInfo.InvariantCulture);
            timer = (lastTimeDateTime - now).Add(TimeSpan.FromSeconds(maxTime));
            if (timer.TotalSeconds <= 0)
            {
                TimeSpan difference = now - lastTimeDateTime;
                int days = (int) (Math.Abs(difference.TotalHours) / 24);
                // More than one full day after expiry, a new sale starts. Its length comes from
                // Helper.CalculateTimeForSpecificDay with Saturday, which replaces maxTime.
                if (days > 1)
                {
                    maxTime = Helper.CalculateTimeForSpecificDay(DayOfWeek.Saturday);;
                    timer = TimeSpan.FromSeconds(maxTime);
                    string val = (now.Add(timer - TimeSpan.FromSeconds(maxTime))).ToString("O");
                    ClientDataCache.SetLastTimeWithId(_uniqueIDBigSale,val);
                    
                    TimeBeginBigSale?.Invoke();
                    
                    timeText.gameObject.SetActive(true);
                        
                    if (timeHolder)
                    {
                        timeHolder.SetActive(true);
                    }
                }
                else
                {
                    // Expired within a day: the sale ends. Both sale keys are deleted, so the next
                    // call takes the first-run branch.
                    TimedOutFunc();
                    _initialized = false;
                    _allowSaveBigTime = false;
                    SaveGame.Delete(_uniqueIDBigSale);
                    SaveGame.Delete(_maxTimeUniqueID);
                    return;
                }
                
            }
            else
            {
                TimeBeginBigSale?.Invoke();
                
                timeText.gameObject.SetActive(true);
                        
                if (timeHolder)
                {
                    timeHolder.SetActive(true);
                }
            }
        }
        else
        {
            timer = TimeSpan.FromSeconds(maxTime);
            string val = (now.Add(timer - TimeSpan.FromSeconds(maxTime))).ToString("O");
            ClientDataCache.SetLastTimeWithId(_uniqueIDBigSale,val);
            
            TimeBeginBigSale?.Invoke();
            
            timeText.gameObject.SetActive(true);
                        
            if (timeHolder)
            {
                timeHolder.SetActive(true);
            }
        }

        timeIsOut = false;
        _initialized = true;
    }
    

    #endregion
    
    #region Offer Time

    /// <summary>
    /// Shares the big-sale key and the cleanup of InitBigTimeSale. It differs in three ways: it
    /// fires no begin event, it does not touch the UI, and it needs more than two days after expiry
    /// before a new cycle.
    /// </summary>
    public void InitOfferTime()
    {
        now = DateTime.Now;
        string lastTime = string.Empty;
        if (SaveGame.Exists(_uniqueIDBigSale))
        {
            lastTime = ClientDataCache.GetLastTimeWithId(_uniqueIDBigSale);
        }
        if (!string.IsNullOrEmpty(lastTime))
        {
            DateTime lastTimeDateTime =
                DateTime.ParseExact(lastTime, "O", CultureInfo.InvariantCulture);
            timer = (lastTimeDateTime - now).Add(TimeSpan.FromSeconds(maxTime));
            if (timer.TotalSeconds <= 0)
            {
                TimeSpan difference = now - lastTimeDateTime;
                int days = (int) (Math.Abs(difference.TotalHours) / 24);
                if (days > 2)
                {
                    // The new cycle's length is whatever Helper.CalculateTimeUntilTheDay returns
                    // for Sunday 23:59. It becomes maxTime so that the stored start stays
                    // consistent.
                    maxTime = Helper.CalculateTimeUntilTheDay(DayOfWeek.Sunday,23,59);
                    timer = TimeSpan.FromSeconds(maxTime);
                    string val = (now.Add(timer - TimeSpan.FromSeconds(maxTime))).ToString("O");
                    ClientDataCache.SetLastTimeWithId(_uniqueIDBigSale,val);
                }
                else
                {
                    TimedOutFunc();
                    _initialized = false;
                    _allowSaveBigTime = false;
                    SaveGame.Delete(_uniqueIDBigSale);
                    SaveGame.Delete(_maxTimeUniqueID);
                    return;
                }
                
            }
        }
        else
        {
            timer = TimeSpan.FromSeconds(maxTime);
            string val = (now.Add(timer - TimeSpan.FromSeconds(maxTime))).ToString("O");
            ClientDataCache.SetLastTimeWithId(_uniqueIDBigSale,val);
        }

        timeIsOut = false;
        _initialized = true;
    }

    #endregion

    #region Note
    /// <summary>
    /// Unlike InitTime, it never creates a record. With no saved start the note is treated as timed
    /// out; otherwise the day-cycle rule of InitTime applies whatever requireDayTimeItself is set
    /// to.
    /// </summary>
    public void InitTimeNotesIfHave()
    {
        now = DateTime.Now;
        string lastTime = string.Empty;
        if (SaveGame.Exists(uniqueID))
        {
            lastTime = ClientDataCache.GetLastTimeWithId(uniqueID);
        }
        bool isExpired = false;
        if (!string.IsNullOrEmpty(lastTime))
        {
            LastDateTime =
                DateTime.ParseExact(lastTime, "O", CultureInfo.InvariantCulture);
            timer = (LastDateTime - now).Add(TimeSpan.FromSeconds(maxTime));
            if (timer.TotalSeconds < 0)
            {
                isExpired = true;
            }
        }
        else
        {
            TimedOutFunc();
            return;
        }
        
        // Reached only when lastTime was parsed above, so this second read parses the same stored
        // moment.
        string lastTimeOnInit = ClientDataCache.GetLastTimeWithId(uniqueID);
        DateTime lastTimeDateTimeInit = DateTime.ParseExact(lastTimeOnInit, "O", CultureInfo.InvariantCulture);
        TimeSpan spanInit = now - lastTimeDateTimeInit;
        int days = (int) (Math.Abs(spanInit.TotalHours) / 24);
        if (days <= dayNeedToCalc)
        {
            if (!isExpired)
            {
                timeIsOut = false;
                    
                timeText.gameObject.SetActive(true);
                if (timeHolder)
                {
                    timeHolder.SetActive(true);
                }
                    
                TimeBeginRun?.Invoke();
            }
            else
            {
                TimedOutFunc();
                return;
            }
        }
        else
        {
            int firstTime = days - 1;
            
            if (firstTime % dayNeedToCalc == 0)
            {
                timeIsOut = false;
                    
                timeText.gameObject.SetActive(true);
                if (timeHolder)
                {
                    timeHolder.SetActive(true);
                }
                    
                TimeBeginRun?.Invoke();
                if (!_reachedNew)
                {
                    timer = TimeSpan.FromSeconds(maxTime);
                    _reachedNew = true;
                }
            }
            else
            {
                TimedOutFunc();
                return;
            }
        }

        _initialized = true;
    }
    #endregion

    #region Unique Item
    /// <summary>
    /// A first run records now as the start but still reports a timeout. The item therefore appears
    /// only from the next Init call.
    /// </summary>
    public void InitTimeUniqueItem()
    {
        now = DateTime.Now;
        string lastTime = string.Empty;
        if (SaveGame.Exists(uniqueID))
        {
            lastTime = ClientDataCache.GetLastTimeWithId(uniqueID);
        }
        bool isExpired = false;
        if (!string.IsNullOrEmpty(lastTime))
        {
            LastDateTime =
                DateTime.ParseExact(lastTime, "O", CultureInfo.InvariantCulture);
            timer = (LastDateTime - now).Add(TimeSpan.FromSeconds(maxTime));
            if (timer.TotalSeconds < 0)
            {
                TimeSpan difference = now - LastDateTime;
                int days = (int) (Math.Abs(difference.TotalHours) / 24);
                if (days > 2)
                {
                    // _reachedNew limits the restart, and the rewrite of the stored start, to once
                    // per instance.
                    if (!_reachedNew)
                    {
                        // dang nghi ngờ là vật phẩm bị reset khi init lại... nên chỉ thử bằng cách đánh dấu để cho nó khỏi lặp đi lặp lại.
                        timer = TimeSpan.FromSeconds(maxTime);
                        _reachedNew = true;
                        string val = (now.Add(timer - TimeSpan.FromSeconds(maxTime))).ToString("O");
                        ClientDataCache.SetLastTimeWithId(uniqueID,val);
                    }
                    isExpired = false;
                }
                else
                {
                    isExpired = true;
                }
            }
        }
        else
        {
            timer = TimeSpan.FromSeconds(maxTime);
            string val = (now.Add(timer - TimeSpan.FromSeconds(maxTime))).ToString("O");
            ClientDataCache.SetLastTimeWithId(uniqueID,val);
            TimedOutFunc();
            return;
        }

        if (!isExpired)
        {
            timeText.gameObject.SetActive(true);
                    
            if (timeHolder)
            {
                timeHolder.SetActive(true);
            }
                    
            TimeBeginRun?.Invoke();
        }
        else
        {
            TimedOutFunc();
            return;
        }
        _initialized = true;
    }

    #endregion
    
    /// <summary>
    /// Read-only version of the InitTimeUniqueItem decision. Its local now and timer hide the
    /// fields, so no state changes. It returns true if the countdown is still running or expired
    /// more than two days ago. It returns false if there is no record or the expiry is more recent.
    /// </summary>
    public bool QuickCheck()
    {
        string lastTime = string.Empty;
        
        if (SaveGame.Exists(uniqueID))
        {
            lastTime = ClientDataCache.GetLastTimeWithId(uniqueID);
        }
        DateTime now = DateTime.Now;
        bool isExpired = false;
        if (!string.IsNullOrEmpty(lastTime))
        {
            DateTime lastTimeDateTime =
                DateTime.ParseExact(lastTime, "O", CultureInfo.InvariantCulture);
            TimeSpan timer = (lastTimeDateTime - now).Add(TimeSpan.FromSeconds(maxTime));
            if (timer.TotalSeconds < 0)
            {
                TimeSpan difference = now - lastTimeDateTime;
                int days = (int) (Math.Abs(difference.TotalHours) / 24);
                if (days > 2)
                {
                    isExpired = false;
                }
                else
                {
                    isExpired = true;
                }
            }
            else
            {
                isExpired = false;
            }
        }
        else
        {
            isExpired = true;
        }

        return !isExpired;
    }
    
    /// <summary>
    /// Uses FixedUpdate for the countdown, decrementing by unscaledDeltaTime, so setting
    /// Time.timeScale to zero does not stop it.
    /// </summary>
    private void FixedUpdate()
    {
        // A DateTime that was never assigned has Year 1. This gives now a real value before any
        // Init has run.
        if (now.Year < 69)
        {
            now = DateTime.Now;
        }
        if (!_initialized) return;
        if (!timeIsOut)
        {
            timer = timer.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
            if (timer.TotalSeconds <= 0)
            {
                timeIsOut = true;
                TimedOut?.Invoke();
                timeText.gameObject.SetActive(false);
                
                if (timeHolder)
                {
                    timeHolder.SetActive(false);
                }

                // Clearing _initialized stops further saves. The finished countdown is therefore
                // not written back by OnDisable or quit.
                _initialized = false;
                _allowSaveBigTime = false;
                if (SaveGame.Exists(_uniqueIDBigSale))
                {
                    SaveGame.Delete(_uniqueIDBigSale);
                }
                if (SaveGame.Exists(_maxTimeUniqueID))
                {
                    SaveGame.Delete(_maxTimeUniqueID);
                }
            }
            else timeText.text = string.Format(formatUpdateTextTimer, (int)timer.TotalHours, timer.Minutes, timer.Seconds);
        }
    }

    /// <summary>
    /// Public entry point for the standard path in InitTime.
    /// </summary>
    public void ActiveTimeSale()
    {
        InitTime();
    }

    /// <summary>
    /// Hides the timer without firing TimedOut. Setting enabled to false stops FixedUpdate and
    /// triggers OnDisable, which still saves if the component was initialized.
    /// </summary>
    public void DeActiveTime()
    {
        timeIsOut = true;
        timeText.gameObject.SetActive(false);
                
        if (timeHolder)
        {
            timeHolder.SetActive(false);
        }

        enabled = false;
    }

    /// <summary>
    /// Leaves _initialized unchanged. The Init methods call this and then return before setting it.
    /// </summary>
    public void TimedOutFunc()
    {
        timeIsOut = true;
        TimedOut?.Invoke();
        timeText.gameObject.SetActive(false);
                
        if (timeHolder)
        {
            timeHolder.SetActive(false);
        }
    }

    /// <summary>
    /// Stores Now + (timer - maxTime), the moment at which a full countdown would leave exactly the
    /// remaining time. Example: with maxTime 43200 and 40000 left, it stores Now minus 3200 s, and
    /// a reload an hour later computes 36400 left.
    /// </summary>
    private void SaveTime()
    {
        if (_allowSaveBigTime)
        {
            if (!string.IsNullOrEmpty(_uniqueIDBigSale))
            {
                // Skipped until an Init method has run, so an unread default timer is never saved.
                if (!_initialized || now.Year < 69) return;
                {
                    string val = (DateTime.Now.Add(timer - TimeSpan.FromSeconds(maxTime))).ToString("O");
                    ClientDataCache.SetLastTimeWithId(_uniqueIDBigSale, val);
                }
            }
            return;
        } 
        if (!string.IsNullOrEmpty(uniqueID))
        {
            if (!_initialized || now.Year < 69) return;
            {
                string val = (DateTime.Now.Add(timer - TimeSpan.FromSeconds(maxTime))).ToString("O");
                ClientDataCache.SetLastTimeWithId(uniqueID,val);
            }
        }
    }
    
    /// <summary>
    /// Odin inspector button. The keys are rebuilt here because Awake may not have run in the
    /// editor.
    /// </summary>
    [Button]
    public void DeleteAllKey()
    {
        _uniqueIDBigSale = uniqueID + "_bigSale";
        _maxTimeUniqueID = uniqueID + "_maxTime";
        if (SaveGame.Exists(uniqueID))
        {
            SaveGame.Delete(uniqueID);
        }

        if (SaveGame.Exists(_uniqueIDBigSale))
        {
            SaveGame.Delete(_uniqueIDBigSale);
        }
        if (SaveGame.Exists(_maxTimeUniqueID))
        {
            SaveGame.Delete(_maxTimeUniqueID);
        }
    }

    private void OnDisable()
    {
        SaveTime();
    }

    /// <summary>
    /// Saves only when the app pauses, not when it resumes, so a resume cannot overwrite the stored
    /// start.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveTime();
        }
    }

    private void OnApplicationQuit()
    {
        SaveTime();
    }
}
