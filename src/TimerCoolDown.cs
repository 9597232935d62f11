/*
 * Saves countdown timers across sessions in PlayerPrefs, through a single instance created on
 * first use. SaveTime does not store the end time; it stores the moment a full-length countdown
 * would have started, as a round-trip "O" string. The Create methods read that value back and add
 * the full length to get the time left. CreateTimerCoolDown also stores the full length under its
 * own key and restarts it when the saved day differs from today.
 */
using System;
using System.Globalization;
using UnityEngine;

public class TimerCoolDown
{
    private static TimerCoolDown _instance          = null;
    private DateTime             lastRewardTime;
    private string               lastRewardTimeStr;
    private const  string        FMT                = "O";
    private DateTime             now;

    private TimerCoolDown(){}

    public static TimerCoolDown Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TimerCoolDown();
            }

            return _instance;
        }
    }

    /// <summary>
    /// A missing or empty key gives zero. The result is not clamped, so it goes negative once more
    /// than maxTime seconds have passed.
    /// </summary>
    public TimeSpan CreateTimerFirstOpen(string nameKey, int maxTime)
    {
        lastRewardTimeStr =  PlayerPrefs.GetString(nameKey);
        now               = DateTime.Now;
        
        if (!String.IsNullOrEmpty(lastRewardTimeStr))
        {
            lastRewardTime = DateTime.ParseExact(lastRewardTimeStr, FMT, CultureInfo.InvariantCulture);
            return (lastRewardTime - now).Add(TimeSpan.FromSeconds(maxTime));
        }
        else
        {
            return TimeSpan.FromSeconds(0);
        }
    }

    public TimeSpan CreateTimerCoolDown(string nameKey, string maxTimeKey)
    {
        
        
        lastRewardTimeStr = PlayerPrefs.GetString(nameKey);

        var timeReward = Helper.CalculateTimeLeftInDay();
        now = DateTime.Now;

        if (!String.IsNullOrEmpty(lastRewardTimeStr))
        {
            lastRewardTime = DateTime.ParseExact(lastRewardTimeStr, FMT, CultureInfo.InvariantCulture);

            War.Logger.Log(lastRewardTime);
            // Only the day of the month is compared. When it differs, the countdown restarts with
            // a fresh length from Helper.CalculateTimeLeftInDay, which is saved as the new
            // maximum.
            if (now.Day != lastRewardTime.Day)
            {
                var countDownTime = TimeSpan.FromSeconds(timeReward);
                PlayerPrefs.SetInt(maxTimeKey, timeReward);
                return countDownTime;
            }
            else
            {
                if (PlayerPrefs.HasKey(maxTimeKey))
                {
                    timeReward = PlayerPrefs.GetInt(maxTimeKey);
                }
                else
                {
                    PlayerPrefs.SetInt(maxTimeKey, timeReward);    
                }
                
                return (lastRewardTime - now).Add(TimeSpan.FromSeconds(timeReward));
            }
        }
        else
        {
            PlayerPrefs.SetInt(maxTimeKey, timeReward);
            return TimeSpan.FromSeconds(timeReward);
        }
    }

    public TimeSpan AddTime(int time)
    {
        return TimeSpan.FromSeconds(time);
    }

    public void SaveTime(string nameKey, string maxTimeKey, TimeSpan currentTimer)
    {
        now = DateTime.Now;
        var timerMax = 24 * 3600;
        
        if (PlayerPrefs.HasKey(maxTimeKey))
        {
            timerMax = PlayerPrefs.GetInt(maxTimeKey);
        }
        else
        {
            timerMax = Helper.CalculateTimeLeftInDay();
        }

        // Example: with a max of 3600 and 1000 s left at 12:00, this saves 11:16:40. At 12:10 on
        // the same day, CreateTimerCoolDown returns (11:16:40 - 12:10:00) + 3600 = 400 s.
        PlayerPrefs.SetString(nameKey, now.Add(currentTimer - TimeSpan.FromSeconds(timerMax)).ToString(FMT));
    }

    /// <summary>
    /// Stores the same form as the other overload, but takes the full length as an argument instead
    /// of reading it. Pair it with CreateTimerFirstOpen using the same maxTime.
    /// </summary>
    public void SaveTime(string nameKey, TimeSpan currentTimer, int maxTime)
    {
        now = DateTime.Now;
        PlayerPrefs.SetString(nameKey, now.Add(currentTimer - TimeSpan.FromSeconds(maxTime)).ToString(FMT));
    }
}
