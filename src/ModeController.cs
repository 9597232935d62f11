/*
 * Counts down to the daily reset of the boss and assault modes and shows the remaining time on
 * both panels. The countdown runs every frame, but the reset and the text update happen only while
 * either mode panel is active. A reset clears the cached progress, rolls new two-digit random
 * values and adds one day to the countdown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ModeController : MonoBehaviour
{
    public UIMode assaultMode;
    public UIMode interceptMode;
    [Header("The Text")]
    public Text timeResetAssualt;
    public Text timeResetBoss;
    private TimeSpan _timer;
    private int _timeLeft;
    private const string formatUpdateTextTimer = " {0:D2}:{1:D2}:{2:D2}";
    private string _resetCountdownText;

    private void Start()
    {
        // _timeLeft is taken as seconds, since it feeds TimeSpan.FromSeconds.
        _timeLeft = Helper.CalculateTimeLeftInDay();
        _timer = TimeSpan.FromSeconds(_timeLeft);
    }

    void Update()
    {
        // Unscaled time keeps the countdown running when the game's time scale changes, for
        // example while paused.
        _timer = _timer.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
        if (assaultMode.gameObject.activeInHierarchy || interceptMode.gameObject.activeInHierarchy)
        {
            // When the timer runs out while both panels are hidden, the reset waits for the next
            // frame where one is active. If the timer is more than a day behind, one day is added
            // on each such frame until it is positive again.
            if (_timer.TotalSeconds <= 0)
            {
                ResetMode();
                assaultMode.ResetProcess();
                interceptMode.ResetProcess();
                return;
            }
            else
            {
                // Hours is the hour part only, so days would be dropped. Because the countdown
                // starts within one day, this does not happen.
                _resetCountdownText = I2.Loc.ScriptLocalization.quest_reset_in + string.Format(formatUpdateTextTimer, _timer.Hours, _timer.Minutes, _timer.Seconds);
                timeResetAssualt.text = _resetCountdownText;
                timeResetBoss.text = _resetCountdownText;
            }
        }
    }

    void ResetMode()
    {
        //Boss
        ClientDataCache.BossACChosen = 0;
        ClientDataCache.BossDamageDealt = 0;
        ClientDataCache.BossRandomAC = RandomAC();

        //Assault
        ClientDataCache.AssaultACChosen = 0;
        ClientDataCache.AssaultWaveCleared = 0;
        ClientDataCache.AssaultRandomAC = RandomAC();
        
        // The next reset is a full day after the one that was due, so a late reset keeps to the day
        // boundary.
        _timer = _timer.Add(TimeSpan.FromSeconds(86400));
    }
    
    private readonly System.Collections.Generic.List<int>
        _listAvailable = new System.Collections.Generic.List<int> {2, 3, 4, 5}; 
    System.Collections.Generic.List<int> _listCandidate = new System.Collections.Generic.List<int>(); 
    
    /// <summary>
    /// Random.Range with ints excludes its upper bound, so first is 2..5. Second is a different
    /// value from the same list. For example, 4 then 2 gives 42, one of twelve possible results.
    /// </summary>
    int RandomAC()    
    {
        var first = UnityEngine.Random.Range(2, _listAvailable[_listAvailable.Count -1]+1);   
        _listCandidate = _listAvailable.FindAll(a => a != first);
        var index = UnityEngine.Random.Range(0, _listCandidate.Count);
        var second = _listCandidate[index];

        return (first * 10) + second;
    }
}
