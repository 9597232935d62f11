using System;
using War;

/// <summary>
/// This class is mixed for helping some function that building in game
/// </summary>
public class Helper
{
    private static int _assaultDifficultLength = -1;

    public static bool isDemo = false;
    public static bool isAssaultMode = false;

    /// <summary>
    /// Calculate and return left time from now to end of the day
    /// </summary>
    /// <returns></returns>
    public static int CalculateTimeLeftInDay()
    {
        DateTime now = DateTime.Now;
        TimeSpan diff = DateTime.Today.AddDays(1) - now;
        return (int)diff.TotalSeconds;
    }

    /// <summary>
    /// Calculate the left seconds for specific day in this week
    /// </summary>
    public static int CalculateTimeForSpecificDay(DayOfWeek day)
    {
        if (DateTime.Now.DayOfWeek == day)
            return CalculateTimeLeftInDay();

        return 0;
    }


    /// <summary>
    /// Check current day with tdestination day
    /// </summary>
    /// <param name="day"></param>
    /// <returns></returns>
    public static bool IsSameDay(DayOfWeek day)
    {
        return (DateTime.Now.DayOfWeek == day);
    }

    /// <summary>
    /// Calculate the time gap in seconds from now to specific day in the future
    /// </summary>
    public static int CalculateTimeUntilTheDay(DayOfWeek day, int hour = 16, int minute = 30)
    {
        // This is the number of seconds elapsed since local midnight. The next line recovers the
        // seconds left until the next midnight.
        int currentTimeGapFromStartDayInSeconds = (86400 - CalculateTimeLeftInDay());
        int currentTimeGapFromEndDayInSeconds = 86400 - currentTimeGapFromStartDayInSeconds;
        int targetToStartDayInSeconds = hour * 3600 + minute * 60;
        int resultSeconds = 0;

        if (DateTime.Today.DayOfWeek == day)
        {
            Logger.Log("Exactly same day");
            if (currentTimeGapFromStartDayInSeconds < targetToStartDayInSeconds)
            {
                resultSeconds = targetToStartDayInSeconds - currentTimeGapFromStartDayInSeconds;
                Logger.Log("Current time is not reach specific time, after is: " + resultSeconds);
            }
            else
            {
                // The target day is today but its time has passed, so the result lands on the same
                // weekday next week. That is the rest of today plus six full days plus the target
                // time of day.
                resultSeconds = currentTimeGapFromEndDayInSeconds + (86400 * 6) + targetToStartDayInSeconds;
                Logger.Log("Current time is reach out specific time, before is: " + resultSeconds);
            }
        }
        else
        {
            Logger.Log("Not same day");
            int currentDayOfWeek = (int)DateTime.Today.DayOfWeek;
            // Sunday is remapped from 0 to 7 so the week runs Monday (1) to Sunday (7).
            if (currentDayOfWeek == 0)
                currentDayOfWeek = 7;

            int targetDayOfWeek = (int)day;
            if (targetDayOfWeek == 0)
                targetDayOfWeek = 7;

            if (currentDayOfWeek < targetDayOfWeek)
            {
                resultSeconds = currentTimeGapFromEndDayInSeconds + ((targetDayOfWeek - currentDayOfWeek - 1) * 86400) + targetToStartDayInSeconds;
                Logger.Log("Current time is behind the day: " + resultSeconds);
            }
            else
            {
                int afterCurrentDay = currentDayOfWeek - targetDayOfWeek;
                // This counts the days after today before the target weekday. Target Monday (1)
                // from Wednesday (3) gives 6 - 2 = 4 full days in between.
                int daysGap = 6 - afterCurrentDay;
                resultSeconds = currentTimeGapFromEndDayInSeconds + (daysGap * 86400) + targetToStartDayInSeconds;
                Logger.Log("Current time is forward the day: " + resultSeconds);
            }
        }

        return resultSeconds;
    }

    /// <summary>
    /// Calculate the time gap in seconds from now to specific date in the future
    /// </summary>
    public static int CalculateTimeUntilTheDate(DateTime date)
    {
        DateTime currentTime = DateTime.Now;
        TimeSpan timeGap = date - currentTime;
        // A date already in the past returns -1 rather than a negative count.
        if (timeGap.TotalSeconds < 0)
            return -1;

        return (int)timeGap.TotalSeconds;
    }

    /// <summary>
    /// Calculate time until the time from now, allow over year flag is if true,
    /// function canicalculate the time gap even when the year is over
    /// </summary>
    public static int CalculateTimeUntilTime(int year, int month, int day, bool allowOverYear = false)
    {
        // prevent from not wrong month or day
        if (month <= 0 || month > 12 || day <= 0 || day > 31)
            return -1;

        // calculate time
        DateTime currentTime = DateTime.Now;

        // if we calculate earlier time than current, return -1
        if (currentTime.Year > year) return -1;

        // if we want the over year option, it is different from normal year
        if (currentTime.Year < year && allowOverYear)
        {
            // The target is the last second of the given day, so the given day itself still counts
            // as in the future.
            DateTime nextDate = new DateTime(year, month, day, 23, 59, 59);
            return CalculateTimeUntilTheDate(nextDate);
        }
        else if (currentTime.Year < year && !allowOverYear) return -1;

        // like the rule of year calculation, same if month is less or same
        if (currentTime.Month > month) return -1;

        if (currentTime.Month == month && currentTime.Day > day) return -1;

        DateTime date = new DateTime(year, month, day, 23, 59, 59);
        return CalculateTimeUntilTheDate(date);
    }

    /// <summary>
    /// Get current enemy HP power
    /// </summary>
    /// <returns></returns>
    public static float GetHPPower()
    {
        int openLevel = ShowPopUpChoose.openLevel - 1;
        // Returns -1 when no level is open or in a trial game. Callers must treat -1 as "no
        // scaling", not as a multiplier.
        if (openLevel < 0 || StepBarSelectPlane.isTryPlayGame) return -1;

        if (isDemo) return 3;

        // Each bracket of five levels shares one table row, counting from zero. Levels 1 to 5 give
        // index 0, and levels 6 to 10 give index 1.
        int index = openLevel / 5;
        // modePlay 1 selects the hard column, 2 the crazy column, and any other value the normal
        // column.
        if (ShowPopUpChoose.modePlay == 1) return EnemyUpgradeSheet.Get(index).hardhpPower;
        else if (ShowPopUpChoose.modePlay == 2) return EnemyUpgradeSheet.Get(index).crazyhpPower;

        return EnemyUpgradeSheet.Get(index).normalhpPower;
    }

    /// <summary>
    /// Get current enemy bullet damage power
    /// </summary>
    /// <returns></returns>
    public static float GetBulletDamagePower()
    {
        if (isDemo) return 1f;

        if (isAssaultMode)
        {
            // caching
            if(_assaultDifficultLength < 0)
                _assaultDifficultLength = AssaultDifficultySheet.GetDictionary().Count;

            // Waves past the end of the sheet stay on the last row. With 10 rows, wave 15 uses
            // index 9.
            int index = EndEndLess.currentWave < _assaultDifficultLength ? EndEndLess.currentWave : _assaultDifficultLength - 1;
            return AssaultDifficultySheet.Get(index).multiplier;
        }

        // Unlike GetHPPower, there is no guard for openLevel 0, which LevelLoadedConfig sets for
        // boss and endless fights. There, openLevel - 1 is -1, and integer division gives index 0.
        int openLevel = ShowPopUpChoose.openLevel - 1;

        int index2 = openLevel / 5;
        if (ShowPopUpChoose.modePlay == 1) return EnemyUpgradeSheet.Get(index2).hardhpPower;
        else if (ShowPopUpChoose.modePlay == 2) return EnemyUpgradeSheet.Get(index2).crazyhpPower;

        return EnemyUpgradeSheet.Get(index2).normalhpPower;
    }


    /// <summary>
    /// Get current enemy explode damage power (call "hit" to avoid conflict "explode" in code)
    /// </summary>
    /// <returns></returns>
    public static float GetHitPower()
    {
        var openLevel = ShowPopUpChoose.openLevel;
        if (openLevel < 1 || StepBarSelectPlane.isTryPlayGame || isDemo) return 1;

        float hitPower = 1;
        // The multiplier is 1 for levels 1 to 14, 2 for levels 15 to 29, and 4 from level 30 up.
        if (ShowPopUpChoose.openLevel >= 15 && ShowPopUpChoose.openLevel < 30)
        {
            hitPower = 2;
        }
        else if (ShowPopUpChoose.openLevel >= 30)
        {
            hitPower = 4;
        }

        return hitPower;
    }

    /// <summary>
    /// Return true if getting lucky
    /// </summary>
    /// <returns></returns>
    public static bool IsLucky(int rate = 50)
    {
        // The range is 0 to 9999, and the test uses <=. Rate 50 gives 5001 of 10000 outcomes, and
        // rate 0 still succeeds at 1 in 10000.
        return (UnityEngine.Random.Range(0, 10000) <= rate * 100);
    }

    /// <summary>
    /// Convert to lucky rank name
    /// </summary>
    /// <returns></returns>
    public static string GetRankMinified(int value)
    {
        int returnedValue = value;
        string rankStr = "#";
        // Exactly 1000 is not above 1000, so it stays "#1000". Values are truncated, so 1999
        // becomes "#1K+" and 2500000 becomes "#2M+".
        if (value > 1000  && value < 1000000)
        {
            returnedValue = value / 1000;
            rankStr += returnedValue + "K+";
        }
        else if (value >= 1000000) {
            returnedValue = value / 1000000;
            rankStr += returnedValue + "M+";
        }
        else
        {
            rankStr += returnedValue;
        }

        return rankStr;
    }

    /// <summary>
    /// Convert to lucky rank name
    /// </summary>
    /// <returns></returns>
    public static string GetValueMinified(int value, bool getFloatVersion = false, int numberOfDigit = 2, bool rounded = true)
    {
        string rankStr = string.Empty;
        if (!getFloatVersion)
        {
            int returnedValue = value;
            if (value > 1000 && value < 1000000)
            {
                returnedValue = value / 1000;
                rankStr = returnedValue + "K";
            }
            else if (value >= 1000000)
            {
                returnedValue = value / 1000000;
                rankStr = returnedValue + "M";
            }
            else rankStr = returnedValue.ToString();
        }
        else
        {
            // This branch rounds to numberOfDigit decimals, so 1234 becomes "1.23K". The rounded
            // argument is not read. Division is done in float, so large values can lose precision
            // before rounding.
            if (value > 1000 && value < 1000000)
            {
                double returnedValue = Math.Round(value / 1000f, numberOfDigit);
                rankStr = returnedValue + "K";
            }
            else if (value >= 1000000)
            {
                double returnedValue = Math.Round(value / 1000000f, numberOfDigit);
                rankStr = returnedValue + "M";
            }
            else rankStr = value.ToString();
        }

        return rankStr;
    }

    /// <summary>
    /// Random name
    /// </summary>
    /// <returns></returns>
    public static string RandomName(int numberDigit = 5, int threshHold = 100000)
    {
        // The upper bound is exclusive, so the default gives 0 to 99999. PadLeft only adds zeros,
        // so a threshHold above 10^numberDigit gives longer ids.
        string currentRandomDigit = UnityEngine.Random.Range(0, threshHold).ToString().PadLeft(numberDigit, '0');
        return string.Format("#Player{0}", currentRandomDigit);
    }
}
