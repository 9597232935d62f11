/*
 * Counts down maxTime seconds on a UI text and keeps the progress across sessions under uniqueID.
 * InitTimeExtend starts the countdown, either from a stored start moment or as a full run. Update
 * then subtracts unscaled frame time until TimedOutFunc fires. SaveTime writes the implied start
 * moment back on disable, pause or quit. SetMaxTime persists the limit under a second key, while
 * SetMaxTimeRaw turns all saving off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using BayatGames.SaveGamePro;
using Sirenix.OdinInspector;
using System.Collections;
using System.Globalization;

public class UITimeManager : MonoBehaviour
{
    public TimeShowType showType;
    /// <summary>
    /// Chooses what TimedOutFunc and InitTimeExtend do to the text when time is up or maxTime is
    /// not positive.
    /// </summary>
    public ActionTimeOver actionOver = ActionTimeOver.EventOver;

    [ShowIf("actionOver", ActionTimeOver.ChangeToSomethingElse, true)]
    public GameObject somethingElse;

    private DateTime LastDateTime;
    private int totalSecond;

    public string uniqueID;
    private string _maxTimeUniqueID;

    [Header("This text must NOT use Localize attached")]
    public Text timeText;

    public int maxTime = 43200; //12 hours
    private TimeSpan timer;
    /// <summary>
    /// Filled by InitTimeExtend or on the first Update. While its year is below 69, as with an
    /// unset DateTime, SaveTime writes nothing.
    /// </summary>
    private DateTime now;

    public Action TimedOut;
    private bool timeIsOut;
    private bool _initialized;
    /// <summary>
    /// Cleared by SetMaxTimeRaw and never set true again, which turns off both loading and saving
    /// of the start moment.
    /// </summary>
    private bool _allowSave = true;

    private readonly string formatUpdateTextTimerHM = "{0:D2}:{1:D2}";
    private readonly string formatUpdateTextTimerHMS = "{0:D2}:{1:D2}:{2:D2}";

    void Awake()
    {
        // Every save key is derived from uniqueID, so without it the object is switched off.
        if (string.IsNullOrEmpty(uniqueID))
        {
            War.Logger.LogError("Unique ID for UI time manager is null or smt. Plz check out");
            gameObject.SetActive(false);
            return;
        }
    }

    public void SetMaxTime(int time)
    {
        if (string.IsNullOrEmpty(_maxTimeUniqueID))
            _maxTimeUniqueID = uniqueID + "_maxTime";

        // Only the first call stores its argument; later calls load the stored value instead.
        // SetMaxTime(7200) followed by SetMaxTime(3600) leaves maxTime at 7200 until the key is
        // deleted.
        if (!SaveGame.Exists(_maxTimeUniqueID)) {
            maxTime = time;
            SaveGame.Save(_maxTimeUniqueID, time);
        } else {
            maxTime = SaveGame.Load<int>(_maxTimeUniqueID, 86400);
        }
    }

    public void SetMaxTimeRaw(int time)
    {
        maxTime = time;
        _allowSave = false;
    }

    public void InitTimeExtend()
    {
        // A non-positive maxTime ends the timer at once: it applies the timeout display without
        // invoking TimedOut and leaves Update idle.
        if (maxTime <= 0) {
            timer = TimeSpan.FromSeconds(0);

            switch (actionOver)
            {
                case ActionTimeOver.Hidden:
                    timeText.gameObject.SetActive(false);
                    break;
                case ActionTimeOver.EventOver:
                    timeText.text = ScriptLocalization.event_time_over;
                    break;
                case ActionTimeOver.ChangeToSomethingElse:
                    timeText.gameObject.SetActive(false);
                    if (somethingElse && !somethingElse.gameObject.activeInHierarchy) {
                        somethingElse.SetActive(true);
                    }
                    break;
                case ActionTimeOver.Nothing:
                    break;
                default:
                    break;
            }

            _initialized = false;
        } else {
            timeIsOut = false;
            if (!_allowSave) {
                timer = TimeSpan.FromSeconds(maxTime);
                _initialized = true;
                return;
            }
            now = DateTime.Now;

            string strDate = "";
            // The start moment is read only when the store holds an entry under uniqueID.
            if (SaveGame.Exists(uniqueID)) {
                strDate = ClientDataCache.GetLastTimeWithId(uniqueID);
            }

            if (!string.IsNullOrEmpty(strDate)) {
                DateTime lastTime = DateTime.ParseExact(strDate, "O", CultureInfo.InvariantCulture);

                // Remaining time is start plus maxTime minus now: a start 2600 s ago with maxTime
                // 3600 leaves 1000 s.
                timer = (lastTime - now).Add(TimeSpan.FromSeconds(maxTime));

                // Time that ran out while away fires the timeout immediately and removes the
                // stored start.
                if (timer.TotalSeconds <= 0) {
                    TimedOutFunc();
                    _initialized = false;
                    SaveGame.Delete(uniqueID);
                    return;
                }
            } else {
                timer = TimeSpan.FromSeconds(maxTime);
            }

            _initialized = true;
        }
    }

    void Update()
    {
        if (now.Year < 69) {
            now = DateTime.Now;
        }

        if (!_initialized) {
            return;
        }

        if (!timeIsOut) {
            // Unscaled time keeps the countdown running even when the time scale is changed or set
            // to zero.
            timer = timer.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));

            if (timer.TotalSeconds <= 0) {
                TimedOutFunc();
                _initialized = false;
                // Expiry during play deletes the stored max time, so the next SetMaxTime call
                // stores its argument afresh.
                if (SaveGame.Exists(_maxTimeUniqueID)) {
                    SaveGame.Delete(_maxTimeUniqueID);
                }
            } else {
                UpdateText();
            }
        }
    }

    void UpdateText()
    {
        // The Str variants all format the same localized string with two or three values. The Just
        // variants use total hours, so 26 h 5 m shows as 26:05.
        switch (showType)
        {
            case TimeShowType.StrDaysHours:
                timeText.text = string.Format(ScriptLocalization.event_time, timer.Days, timer.Hours);
                break;
            case TimeShowType.StrDaysHoursMinutes:
                timeText.text = string.Format (ScriptLocalization.event_time, timer.Days, timer.Hours, timer.Minutes);
                break;
            case TimeShowType.StrHoursMinutes:
                timeText.text = string.Format (ScriptLocalization.event_time, timer.Hours, timer.Minutes);
                break;
            case TimeShowType.StrHoursMinutesSeconds:
                timeText.text = string.Format (ScriptLocalization.event_time, timer.Hours, timer.Minutes, timer.Seconds);
                break;
            case TimeShowType.JustHoursMinutes:
                timeText.text = string.Format(formatUpdateTextTimerHM, (int)timer.TotalHours, timer.Minutes);
                break;
            case TimeShowType.JustHoursMinutesSecondes:
                timeText.text = string.Format(formatUpdateTextTimerHMS, (int)timer.TotalHours, timer.Minutes, timer.Seconds);
                break;
            default:
                break;
        }
    }

    public void ZeroMaxTime()
    {
        maxTime = 0;
        // The max-time key is deleted only after three frames have ended; deactivating the object
        // before then stops the coroutine.
        StartCoroutine (DelelteKey ());
    }

    IEnumerator DelelteKey ()
    {
        for (int i = 0; i < 3; i++) {
            yield return new WaitForEndOfFrame ();
        }
        if (!string.IsNullOrEmpty (_maxTimeUniqueID) && SaveGame.Exists (_maxTimeUniqueID)) {
            SaveGame.Delete (_maxTimeUniqueID);
        }
    }

    public void TimedOutFunc()
    {
        switch (actionOver)
        {
            case ActionTimeOver.Hidden:
                timeText.gameObject.SetActive(false);
                break;
            case ActionTimeOver.EventOver:
                timeText.text = ScriptLocalization.event_time_over;
                break;
            case ActionTimeOver.ChangeToSomethingElse:
                timeText.gameObject.SetActive(false);
                if (somethingElse && !somethingElse.gameObject.activeInHierarchy)
                {
                    somethingElse.SetActive(true);
                }
                break;
            case ActionTimeOver.Nothing:
                break;
            default:
                break;
        }

        timeIsOut = true;
        if (TimedOut != null) {
            TimedOut.Invoke();
        }
    }

    public void DisableTimeManager()
    {
        timeText.gameObject.SetActive(false);
        _initialized = false;
        // Disabling runs OnDisable, but _initialized is already false, so SaveTime writes nothing.
        enabled = false;
    }

    void SaveTime()
    {
        if (!_allowSave) {
            return;
        }

        if (!string.IsNullOrEmpty(uniqueID)) {
            if (!_initialized || now.Year < 69) {
                return;
            }

            // Stores the moment the countdown would have started, now plus remaining minus
            // maxTime: 1000 s left of 3600 saves now minus 2600 s.
            string lastTime = DateTime.Now.Add(timer - TimeSpan.FromSeconds(maxTime)).ToString("O");
            ClientDataCache.SetLastTimeWithId(uniqueID, lastTime);
        }
    }

    [Button()]
    public void ClearTime()
    {
        if (!string.IsNullOrEmpty(_maxTimeUniqueID) && SaveGame.Exists(_maxTimeUniqueID)) {
            SaveGame.Delete(_maxTimeUniqueID);
        }
        if (SaveGame.Exists(uniqueID)) {
            SaveGame.Delete(uniqueID);
        }
    }

    void OnDisable()
    {
        SaveTime();
    }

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
