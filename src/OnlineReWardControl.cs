/*
 * Decides at startup whether a new day has begun since the last saved session. If so, it resets
 * the daily boss and assault progress and rolls a fresh random pick for each. The last-seen date
 * is saved as a long date string on destroy, on pause and on quit, and the next launch compares
 * against it. It also counts unscaled seconds online.
 */
using System.Collections.Generic;
using ZenveZa;
using UnityEngine;
using System;
using UnityEngine.UI;

public class OnlineReWardControl : PersistentSingleton<OnlineReWardControl>
{
    private DateTime LastDateTimeInGame;

    public bool isNewDay = false;

    /// <summary>
    /// Seconds online since the game started; not stored.
    /// </summary>
    public float totalTime;
    List<int> _listAvailable = new List<int>() {2, 3, 4, 5};
    List<int> _listCandidate = new List<int>();

    void Start()
    {
        SetupOnlineRewardControl();
    }

    private void SetupOnlineRewardControl()
    {
        DateTime now = DateTime.Now;
        // With no saved key, ChangeDay stamps today, so the same-date branch below leaves isNewDay
        // false on a first launch.
        if (ConvertPlayerPrefToSaveGame.HasKey("LastDateTimeInGame"))
        {
            LastDateTimeInGame = DateTime.Parse(
                ClientDataCache.LastDateTimeInGame);
        }
        else
        {
            ChangeDay();
        }

        // Any saved date other than today's resets the daily state, because the yesterday test and
        // the final else do the same work.
        if (now.AddDays(-1).Day == LastDateTimeInGame.Day)
        {
            ChangeDay();
            isNewDay = true;
            ClientDataCache.BossACChosen = 0;
            ClientDataCache.BossDamageDealt = 0;
            ClientDataCache.BossRandomAC = RandomAC();

            ClientDataCache.AssaultACChosen = 0;
            ClientDataCache.AssaultWaveCleared = 0;
            ClientDataCache.AssaultRandomAC = RandomAC();
        }
        else if (now.Date == LastDateTimeInGame.Date)
        {
            isNewDay = false;
        }
        else
        {
            ChangeDay();
            isNewDay = true;
            ClientDataCache.BossACChosen = 0;
            ClientDataCache.BossDamageDealt = 0;
            ClientDataCache.BossRandomAC = RandomAC();

            ClientDataCache.AssaultACChosen = 0;
            ClientDataCache.AssaultWaveCleared = 0;
            ClientDataCache.AssaultRandomAC = RandomAC();
        }

        // truong hop game bi force close
        ShowPopUpChoose.theStarterDamageDealtBoss = ClientDataCache.BossDamageDealt;
        ShowPopUpChoose.theStarterWaveCleared = ClientDataCache.AssaultWaveCleared;
    }

    void ChangeDay()
    {
        LastDateTimeInGame = DateTime.Now;
        ClientDataCache.LastDateTimeInGame =
            LastDateTimeInGame.ToLongDateString();
    }

    private void Update()
    {
        // Unscaled, so slowing or pausing through Time.timeScale does not stop the count.
        totalTime += Time.unscaledDeltaTime;
    }

    private void OnDestroy()
    {
        ChangeDay();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            ChangeDay();
        }
    }

    void OnApplicationQuit()
    {
        ChangeDay();
    }


    private int RandomAC()
    {
        // The integer Range excludes its maximum, so first is 2 to 5, and the second digit comes
        // from the other three: first 3, candidates {2,4,5}, index 1 gives 34.
        int first = UnityEngine.Random.Range(2, _listAvailable[_listAvailable.Count - 1] + 1);
        _listCandidate = _listAvailable.FindAll(delegate(int a)
        {
            return a != first;
        });
        int secondIndex = UnityEngine.Random.Range(0, _listCandidate.Count);
        return first * 10 + _listCandidate[secondIndex];
    }
}
