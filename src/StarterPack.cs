/*
 * Runs a starter-pack offer with a 12-hour (43200 s) countdown that carries over between sessions.
 * Awake first restores the countdown, then decides whether to roll a new pack. Update counts down
 * in unscaled time and hides the button when the countdown reaches zero. Saved fields in
 * ClientDataCache keep the rolled pack, a day flag, the last roll date and a purchase flag. After
 * a purchase, later launches only hide the offer.
 */
using ZenveZa;
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class StarterPack : ZenveZa.SgkSingleton<StarterPack>
{
    private void AutoOpenStartPack()
    {
        checkOpenPopUpStarerPack = ClientDataCache.CheckOpenPopUpStarterPack;
        check = ClientDataCache.CheckBuyStarterPack;
        if (check == 1)
        {
            starterPacks.SetActive(false);
            canClaim = true;
        }
        else
        {
            day = ClientDataCache.Day;
            randomPack = ClientDataCache.RandomPack;
            if (ConvertPlayerPrefToSaveGame.HasKey("LastDateTime"))
            {
                this.LastDateTime = DateTime.Parse(ClientDataCache.LastDateTime);
            }
            DateTime now = System.DateTime.Now;
            // Only the day-of-month numbers are compared. Example: last date the 5th and today the
            // 6th takes this branch. Here day is reset so RanDomPack rolls a new pack, and
            // CheckOpenPopUpStarterPack is left as it was.
            if (now.AddDays(-1.0).Day == this.LastDateTime.Day)
            {
                day = 0;
                RanDomPack();
            }
            else if (now.Day == this.LastDateTime.Day)
            {
                // Same day: RanDomPack keeps the saved pack while day is nonzero, but it still
                // restarts the 12-hour timer.
                if (checkOpenPopUpStarerPack == 0)
                {
                    RanDomPack();
                    ClientDataCache.CheckOpenPopUpStarterPack = 1;
                }
            }
            else
            {
                day = 0;
                RanDomPack();
                ClientDataCache.CheckOpenPopUpStarterPack = 1;
            }
            // Only the rolled pack is shown. A roll result of -1 hides every pack.
            for (int i = 0; i < this.Pack.Length; i++)
            {
                this.Pack[i].SetActive(i == randomPack);
            }
        }
    }
    private void Update()
    {
        // The timer counts down even after canClaim is true; only the button hiding and the text
        // update are gated.
        timer = timer.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));
        if (!canClaim)
        {
            if (timer.TotalSeconds <= 0)
            {
                canClaim = true;
                buttonStarterPack.gameObject.SetActive(false);
            }
            else
            {
                timeStarerPack.text = string.Format(formatUpdateTextTimer, timer.Hours, timer.Minutes, timer.Seconds);
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Saves the moment at which the countdown would read 12 hours, so InitTime can rebuild it.
        // Example: with 3 h left at 10:00, it saves 01:00. Relaunching at 11:00 gives 01:00 −
        // 11:00 + 12 h = 2 h.
        if (pauseStatus)
            ClientDataCache.ResetTimeStarterPack = DateTime.Now.Add(timer - TimeSpan.FromSeconds(43200)).ToString("O");
    }

    void OnApplicationQuit()
    {
        ClientDataCache.ResetTimeStarterPack = DateTime.Now.Add(timer - TimeSpan.FromSeconds(43200)).ToString("O");
    }

    private void InitTime()
    {
        var getLastTimeSave = ClientDataCache.ResetTimeStarterPack;
        now = System.DateTime.Now;
        // With no saved value, timer stays at its default zero until RanDomPack sets it.
        if (!String.IsNullOrEmpty(getLastTimeSave))
        {
            lastRewardTime = DateTime.ParseExact(getLastTimeSave, "O", CultureInfo.InvariantCulture);
            timer = lastRewardTime - now;
            timer = timer.Add(TimeSpan.FromSeconds(43200));
        }
    }

    /// <summary>
    /// Weighted pick. Example: weights [1,3] give total 4, and roll 0..3. Roll 0 returns 0, and
    /// rolls 1–3 return 1. Any weight ≤ 0 throws. An empty array gives total 0, so Next returns 0
    /// and the method returns -1.
    /// </summary>
    int GetRandomRewardLuckyBox(int[] Values)
    {
        int total = 0;
        int count = Values.Length;
        for (int i = 0; i < count; i++)
        {
            if (Values[i] <= 0)
            {
                throw new System.ArgumentException("Chưa có bộ giá trị để tính xác suất");
            }
            total += Values[i];
        }
        int roll = new System.Random().Next(0, total);
        int cumulative = 0;
        for (int j = 0; j < count; j++)
        {
            cumulative += Values[j];
            if (roll < cumulative)
            {
                return j;
            }
        }
        return -1;
    }

    private void RanDomPack()
    {
       
            // A new pack is rolled and stored only when day is 0. Afterward day stays 1 until
            // AutoOpenStartPack resets it.
            if (day == 0)
            {
                randomPack = GetRandomRewardLuckyBox(probabilityStarterPack);
                day = 1;
            ClientDataCache.Day = day;
            ClientDataCache.RandomPack = randomPack;
                SetDatTimeGetReward();
            }
        
        LastDateTime = System.DateTime.Now;
        // Saved as a long date string without time of day; AutoOpenStartPack only reads its Day
        // back.
        ClientDataCache.LastDateTime = LastDateTime.ToLongDateString();
        timer = TimeSpan.FromSeconds(43200);
    }

    private void SetDatTimeGetReward()
    {
        this.lastOpen = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        ClientDataCache.DateTimeOpenStarterPack = this.lastOpen;
    }

    public void ButtonStarterPack()
    {
        for (int i = 0; i < this.Pack.Length; i++)
        {
            this.Pack[i].SetActive(i == randomPack);
        }
        ZUIManager.Instance.OpenPopup("PanelStarterPack");
    }
    /// <summary>
    /// Sets CheckBuyStarterPack, so the next Awake takes the purchased branch and skips rolling.
    /// </summary>
    public void RewardBuySuccess()
    {
        RemoveIronSourceAds();
        starterPacks.SetActive(false);
        ClientDataCache.CheckRemoveAds = 1;
        ClientDataCache.CheckBuyStarterPack = 1;
        ZUIManager.Instance.ClosePopup("PanelStarterPack");
        PopUpNotificationPay.SetActive(true);
    }

    private void RemoveIronSourceAds()
    {
        ClientDataCache.CheckRemoveAds = 1;
        ClientDataCache.CheckRemoveIronAds = 1;
    }


    private DateTime LastDateTime;
    public GameObject[] Pack;
    private int day;
    private int randomPack;
    private string lastOpen;
    private int checkOpenPopUpStarerPack;
    public GameObject PopUpNotificationPay;
    public static int numberOpenPopUpStarerPack = 1;
    public int[] probabilityStarterPack;
    private int totalSecond;
    public Button buttonStarterPack;
    public GameObject starterPacks;
    public Text timeStarerPack;
    private int check;


    public int maxTimes = 43200;
    private string formatUpdateTextTimer = "{0:D2}:{1:D2}:{2:D2}";
    private TimeSpan timer;
    private DateTime lastRewardTime;
    private DateTime now;
    [HideInInspector]
    public bool canClaim;

    protected override void Awake()
    {
        base.Awake();
        // Must run before AutoOpenStartPack, because RanDomPack overwrites timer with a fresh 12
        // hours. Reversing the order would replace a new roll's timer with the saved one.
        InitTime();
        AutoOpenStartPack();
    }
}
