/*
 * Runs a free-gift tab where rewarded ads either grant a random gem and gold amount or count
 * toward opening a normal or epic lucky box. Each of the three ad kinds has a daily view
 * allowance, kept in fields and mirrored into ClientDataCache. OnEnable reloads the allowances and
 * refills them when the stored day differs from today. Update counts down the seconds from
 * Helper.CalculateTimeLeftInDay and refills them again when the countdown runs out. Ad completion
 * handlers, subscribed in Start through the UnityAction fields, spend an allowance, add to a box's
 * seen count or roll a reward, then redraw through UpdateUI.
 */
using System;
using System.Globalization;
using DG.Tweening;
using Spine.Unity;
using ZenveZa;
using PathologicalGames;
using Elite.Data;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FreeGiftTab : MonoBehaviour
{

    #region UI Vision

    public Text upToGold;
    public Text upToGem;

    /// <summary>
    /// Taken in Awake from the last FreeGiftSheet row and shown only in the two "up to" labels.
    /// </summary>
    private int maxGold;
    private int maxGem;

    public Button buttonWatchAdsGemGold;
    public Button buttonWatchAdsNormalBox;
    public Button buttonWatchAdsEpicBox;


    public Text textNormalBoxAds;
    public Text textEpicBoxAds;
    public Text textButtonGemGoldAds;
    public Text textButtonNormalBoxAds;
    public Text textButtonEpicBoxAds;

    /// <summary>
    /// Start adds the matching completion handler to each delegate, and the OnClick methods pass
    /// these delegates to IronSourceManager.ShowRewardedAds.
    /// </summary>
    public UnityAction RewardedCompleteEventGemGold;
    public UnityAction RewardedCompleteEventNormalBox;
    public UnityAction RewardedCompleteEventEpicBox;


    /// <summary>
    /// Number of ad views needed before a box can be claimed, read from row 0 of
    /// SupplyFreeGiftChestSheet; also the divisor for the progress bars.
    /// </summary>
    private int _exchangeAdsForNormalBox;
    private int _exchangeAdsForEpicBox;

    public Button buttonClaimNormalBox;
    public Button buttonClaimEpicBox;

    #endregion

    #region Popup Reward

    /// <summary>
    /// Static, so invoking it reaches every instance that has run Start; each instance subscribes
    /// OnUpdateBox there and unsubscribes in OnDestroy.
    /// </summary>
    public static Action<BoxType> OnUpdateBoxUI;

    /// <summary>
    /// These starting values are overwritten by CheckWatchAds in OnEnable, which Unity runs before
    /// Start and the first Update.
    /// </summary>
    private int _viewGemGoldLeft = 5;
    private int _viewNormalBoxLeft = 5;
    private int _viewEpicBoxLeft = 5;

    #endregion

    #region Count Down Time

    private TimeSpan _timeLeft;
    /// <summary>
    /// 86400 seconds is 24 hours, the length of each new window after the countdown runs out.
    /// </summary>
    private int _secondLeftInDay = 86400;
    private const string FormatUpdateTextTimerHMS = "{0:D2}:{1:D2}:{2:D2}";

    /// <summary>
    /// Holds the last formatted countdown; it is rebuilt only while at least one allowance is used
    /// up.
    /// </summary>
    private string _timeLeftStr = string.Empty;

    #endregion

    #region SpawnAnimUI

    public SkeletonGraphic skeBoxNormal;
    public SkeletonGraphic skeEpicNormal;
    public ParticleSystem effectLuckyNornal;
    public ParticleSystem effectLuckyEpic;    
    public GameObject lockNavigationObj;
    public Popup panelRewardLuckyBox;
    public Popup panelRewardGemGold;    
    public Text textGemReward;
    public Text textGoldReward;
    public Image progressNormal;
    public Image progressEpic;


    public GameObject panelNormalBox;
    public GameObject panelEpicBox;

    // For Spawn UI
    private int _totalHour, _minute, _second;
    /// <summary>
    /// Index 0 is spawned by PoolAnimStar and index 1 by PoolAnimGem.
    /// </summary>
    public Transform[] typeSpawnUIObj;
    public RectTransform parrentStarSpawnUI;
    public RectTransform parrentGemSpawnUI;
    public RectTransform rectCloneGemSpawnUI;
    public RectTransform rectCloneStarSpawnUI;


    #endregion


    private void Awake()
    {
        _exchangeAdsForNormalBox = SupplyFreeGiftChestSheet.Get(0).numberAd2OpenNormalBox;
        _exchangeAdsForEpicBox = SupplyFreeGiftChestSheet.Get(0).numberAd2OpenEpicBox;
        InitSpine();
        // Row key Count - 1 is the highest row, assuming rows are keyed 0 to Count - 1; with 4
        // rows this reads row 3.
        maxGold = FreeGiftSheet.Get(FreeGiftSheet.GetDictionary().Count - 1).maxGold;
        maxGem = FreeGiftSheet.Get(FreeGiftSheet.GetDictionary().Count - 1).maxGem;
        upToGold.text = string.Format(I2.Loc.ScriptLocalization.supply_freegift_upto, maxGold);
        upToGem.text =  string.Format(I2.Loc.ScriptLocalization.supply_freegift_upto, maxGem);
    }

    private void InitSpine()
    {
        // Initializes both skeletons up front so their AnimationState exists before ResetAnimation
        // or the box methods set animations on them.
        skeBoxNormal.Initialize(false);
        skeEpicNormal.Initialize(false);
    }

    /// <summary>
    /// Runs on every enable, so reopening the tab restarts the countdown and reloads the allowances
    /// from the cache.
    /// </summary>
    private void OnEnable()
    {
        _secondLeftInDay = Helper.CalculateTimeLeftInDay();
        _timeLeft = TimeSpan.FromSeconds(_secondLeftInDay);
        CheckWatchAds();
    }

    void Start()
    {
        RewardedCompleteEventGemGold += OnCompletedRewardedAdsGemGold;
        RewardedCompleteEventNormalBox += OnCompletedRewardedAdsNormalBox;
        RewardedCompleteEventEpicBox += OnCompletedRewardedAdsEpicBox;
        OnUpdateBoxUI += OnUpdateBox;
        UpdateUI();
    }

    private void Update()
    {
        // Unscaled time keeps the countdown running even when Time.timeScale is 0.
        _timeLeft = _timeLeft.Subtract(TimeSpan.FromSeconds(Time.unscaledDeltaTime));

        // The text is formatted once per frame and shared by every exhausted button. For example,
        // 3723 seconds left gives TotalHours 1, Minutes 2 and Seconds 3, which formats as
        // "01:02:03".
        if (_viewGemGoldLeft <= 0 || _viewNormalBoxLeft <= 0 || _viewEpicBoxLeft <= 0)
        {
            _totalHour = (int) _timeLeft.TotalHours;
            _minute = _timeLeft.Minutes;
            _second = _timeLeft.Seconds;
            _timeLeftStr = string.Format(FormatUpdateTextTimerHMS, _totalHour, _minute, _second);
        }

        if (_viewGemGoldLeft <= 0)
        {
            textButtonGemGoldAds.text = _timeLeftStr;
        }

        if (_viewNormalBoxLeft <= 0)
        {
            textButtonNormalBoxAds.text = _timeLeftStr;
        }

        if (_viewEpicBoxLeft <= 0)
        {
            textButtonEpicBoxAds.text = _timeLeftStr;
        }

        // At zero, the allowances are refilled and a fresh 24-hour window starts; the time is not
        // recomputed from the clock here.
        if (_timeLeft.TotalSeconds <= 0f)
        {
            ResetWatchAds();
            _secondLeftInDay = 86400;
            _timeLeft = TimeSpan.FromSeconds(_secondLeftInDay);
        }
    }

    /// <summary>
    /// Removing the handler from the static event stops a destroyed tab from being called through
    /// it.
    /// </summary>
    private void OnDestroy()
    {
        RewardedCompleteEventGemGold -= OnCompletedRewardedAdsGemGold;
        RewardedCompleteEventNormalBox -= OnCompletedRewardedAdsNormalBox;
        RewardedCompleteEventEpicBox -= OnCompletedRewardedAdsEpicBox;
        OnUpdateBoxUI -= OnUpdateBox;
    }


    /// <summary>
    /// Loads the stored allowances. A missing timestamp, or one from another calendar day, refills
    /// them through ResetWatchAds.
    /// </summary>
    private void CheckWatchAds()
    {
        _viewGemGoldLeft = ClientDataCache.FreeGift_Reward_Ads_Count_GemGold_Left;
        _viewNormalBoxLeft = ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Left;
        _viewEpicBoxLeft = ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Left;
        var timeGetReward = ClientDataCache.FreeGift_WatchAds_Time;
        if (string.IsNullOrEmpty(timeGetReward))
        {
            ResetWatchAds();
            return;
        }
        // The format must match SetDataTimeGetReward, or ParseExact throws. Both sides use the
        // invariant culture, so "/" and the calendar stay the same when the device culture changes.
        var dateTime = DateTime.ParseExact(timeGetReward, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        // Only local calendar dates are compared. A stamp at 23:59 followed by a check at 00:01
        // the next day triggers a refill, while any two times on the same date keep the stored
        // counts.
        if (DateTime.Now.Date != dateTime.Date)
        {
            ResetWatchAds();
        }
    }

    /// <summary>
    /// Watch buttons turn off once their allowance reaches 0, and Update then replaces that
    /// button's label with the countdown. The claim button shows once seen reaches the required
    /// count. Progress is seen divided by required, so 2 of 5 gives 0.4; Image clamps fillAmount to
    /// 0–1, so going past the requirement shows a full bar.
    /// </summary>
    private void UpdateUI()
    {
        buttonWatchAdsGemGold.interactable = _viewGemGoldLeft > 0;
        buttonWatchAdsNormalBox.interactable = _viewNormalBoxLeft > 0;
        buttonWatchAdsEpicBox.interactable = _viewEpicBoxLeft > 0;

        if (_viewGemGoldLeft > 0)
        {
            textButtonGemGoldAds.text =  string.Format(I2.Loc.ScriptLocalization.watch_ads_left, _viewGemGoldLeft);
        }

        if (_viewNormalBoxLeft > 0)
        {
            textButtonNormalBoxAds.text = string.Format(I2.Loc.ScriptLocalization.watch_ads_left, _viewNormalBoxLeft);
        }

        if (_viewEpicBoxLeft > 0)
        {
            textButtonEpicBoxAds.text =string.Format(I2.Loc.ScriptLocalization.watch_ads_left, _viewEpicBoxLeft);
        }

        textNormalBoxAds.text = $"{ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen} / {_exchangeAdsForNormalBox}";
        textEpicBoxAds.text = $"{ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Seen} / {_exchangeAdsForEpicBox}";

        buttonClaimNormalBox.gameObject.SetActive(CheckIfNormalBoxCanClaim());
        buttonClaimEpicBox.gameObject.SetActive(CheckIfEpicBoxCanClaim());

        progressNormal.fillAmount = (float)ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen / (float)_exchangeAdsForNormalBox;
        progressEpic.fillAmount = (float)ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Seen / (float)_exchangeAdsForEpicBox;
        UpdateUIPanelBox();
    }

    public bool CheckIfNormalBoxCanClaim()
    {
        return ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen >= _exchangeAdsForNormalBox;
    }

    public bool CheckIfEpicBoxCanClaim()
    {
        return ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Seen >= _exchangeAdsForEpicBox;
    }

    /// <summary>
    /// Handles OnUpdateBoxUI by zeroing one box's seen count and redrawing just that box's part of
    /// UpdateUI. It sets keyOpenLuckyBox to 0 for normal and 1 for epic, the same values that
    /// ActiveNormalBox and ActiveEpicBox use.
    /// </summary>
    private void OnUpdateBox(BoxType boxType)
    {
        switch (boxType)
        {
            case BoxType.NormalBox:
                ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen = 0;
                LuckyBoxRewardUI.keyOpenLuckyBox = 0;
                buttonWatchAdsNormalBox.interactable = _viewNormalBoxLeft > 0;
                if (_viewNormalBoxLeft > 0)
                {
                    textButtonNormalBoxAds.text =string.Format(I2.Loc.ScriptLocalization.watch_ads_left, _viewNormalBoxLeft);
                }

                textNormalBoxAds.text = $"{ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen} / {_exchangeAdsForNormalBox}";
                // With seen now 0, the claim button stays visible only if the required count is 0
                // or less.
                buttonClaimNormalBox.gameObject.SetActive(ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen >= _exchangeAdsForNormalBox);
                progressNormal.fillAmount = 0f;
                break;
            case BoxType.EpicBox:
                ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Seen = 0;
                LuckyBoxRewardUI.keyOpenLuckyBox = 1;
                buttonWatchAdsEpicBox.interactable = _viewEpicBoxLeft > 0;
                if (_viewEpicBoxLeft > 0)
                {
                    textButtonEpicBoxAds.text = string.Format(I2.Loc.ScriptLocalization.watch_ads_left, _viewEpicBoxLeft);
                }

                textEpicBoxAds.text = $"{ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Seen} / {_exchangeAdsForEpicBox}";
                buttonClaimEpicBox.gameObject.SetActive(ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Seen >= _exchangeAdsForEpicBox);

                progressEpic.fillAmount = 0f;
                break;
        }
    }

    /// <summary>
    /// Writes the timestamp in the format that CheckWatchAds parses with ParseExact.
    /// </summary>
    private void SetDataTimeGetReward()
    {
        var dateTime = DateTime.Now;
        var date = dateTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        ClientDataCache.FreeGift_WatchAds_Time = date;
    }

    /// <summary>
    /// Refills all three allowances from the daily amounts in row 0 of SupplyFreeGiftChestSheet,
    /// stores them, re-enables the buttons and redraws their labels. It is the only caller of
    /// SetDataTimeGetReward, so the stored time marks the latest refill, not the latest ad watched.
    /// </summary>
    private void ResetWatchAds()
    {
        _viewGemGoldLeft = SupplyFreeGiftChestSheet.Get(0).numberAdsGemGoldADay;
        buttonWatchAdsGemGold.interactable = true;
        ClientDataCache.FreeGift_Reward_Ads_Count_GemGold_Left = _viewGemGoldLeft;

        _viewNormalBoxLeft = SupplyFreeGiftChestSheet.Get(0).numberAdsNormalBoxADay;
        buttonWatchAdsNormalBox.interactable = true;
        ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Left = _viewNormalBoxLeft;

        _viewEpicBoxLeft = SupplyFreeGiftChestSheet.Get(0).numberAdsEpicBoxADay;
        buttonWatchAdsEpicBox.interactable = true;
        ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Left = _viewEpicBoxLeft;

        textButtonGemGoldAds.text = string.Format(I2.Loc.ScriptLocalization.watch_ads_left, _viewGemGoldLeft);
        textButtonNormalBoxAds.text = string.Format(I2.Loc.ScriptLocalization.watch_ads_left, _viewNormalBoxLeft);
        textButtonEpicBoxAds.text = string.Format(I2.Loc.ScriptLocalization.watch_ads_left, _viewEpicBoxLeft);
        
        
        SetDataTimeGetReward();
    }

    #region Logic GemGold

    public void OnClickWatchAdsGemGold()
    {
        // Only the delegate is passed here; the allowance is spent in the completion handler, not
        // on click.
        IronSourceManager.Instance.ShowRewardedAds(RewardedCompleteEventGemGold);
        SoundBase._instance.ClickActionSound();
    }

    private void OnCompletedRewardedAdsGemGold()
    {
        War.Logger.Log("Completed Ads GemGold");
        // For example, an allowance of 1 drops to 0 and disables the button; a value that goes
        // negative is clamped back to 0 before it is stored.
        _viewGemGoldLeft--;
        if (_viewGemGoldLeft <= 0)
        {
            buttonWatchAdsGemGold.interactable = false;
            _viewGemGoldLeft = 0;
        }

        ClientDataCache.FreeGift_Reward_Ads_Count_GemGold_Left = _viewGemGoldLeft;

        // Gem and gold each roll their own row, so one reward can combine amounts from different
        // rows.
        var idRowGem = GetIdRowGem();
        var idRowGold = GetIdRowGold();
        var valueGem = RandomGem(idRowGem);
        var valueGold = RandomGold(idRowGold);
        textGemReward.text = valueGem.ToString();
        textGoldReward.text = valueGold.ToString();
        ZUIManager.Instance.EscIsBack = false;
        ZUIManager.Instance.OpenPopup(panelRewardGemGold);
        UpdateUI();
        // The popup text is set before the currency is added, and both show the same rolled
        // values.
        GameUnit.Instance.AddGem(valueGem);
        GameUnit.Instance.AddStar(valueGold);
    }

    private void PoolAnimStar(int st)
    {
        // Spawns a star animation clone from the PoolSpawnMoney pool under parrentStarSpawnUI and
        // starts its animation.
        Transform clone = SgkSingleton<PoolSpawnMoney>.Instance.SpawnUI(typeSpawnUIObj[0], parrentStarSpawnUI, rectCloneStarSpawnUI);
        clone.GetComponent<AnimMoneyUICtrl>().RunAnim();
    }

    private void PoolAnimGem(int st)
    {
        Transform clone = SgkSingleton<PoolSpawnMoney>.Instance.SpawnUI(typeSpawnUIObj[1], parrentGemSpawnUI, rectCloneGemSpawnUI);
        clone.GetComponent<AnimMoneyUICtrl>().RunAnim();
    }

    /// <summary>
    /// Each row's ratioGem acts as a cumulative upper bound. With bounds 50, 80 and 100, a roll of
    /// 30 stops at row 0 and a roll of 65 passes row 0 and stops at row 1. A roll of 0 fails the
    /// first test and keeps row 0, and a roll above every bound ends on the last row.
    /// </summary>
    private int GetIdRowGem()
    {
        // The int overload of Random.Range excludes the maximum, so the roll is 0 to 100
        // inclusive.
        int randomPercent = UnityEngine.Random.Range(0,101);
        int ratioBound = 0;
        int id_row = 0;
        for(int i=0; i<FreeGiftSheet.GetDictionary().Count; i++)
        {
            if(randomPercent > ratioBound)
            {
                id_row = i;
                ratioBound = FreeGiftSheet.Get(i).ratioGem;
            }else{
                break;
            }
        }
        return id_row;
    }

    /// <summary>
    /// Same threshold walk as GetIdRowGem, using ratioGold and its own roll.
    /// </summary>
    private int GetIdRowGold()
    {
        int randomPercent = UnityEngine.Random.Range(0,101);
        int ratioBound = 0;
        int id_row = 0;
        for(int i=0; i<FreeGiftSheet.GetDictionary().Count; i++)
        {
            if(randomPercent > ratioBound)
            {
                id_row = i;
                ratioBound = FreeGiftSheet.Get(i).ratioGold;
            }else{
                break;
            }
        }
        return id_row;
    }

    private int RandomGem(int id_row)
    {
        int min = FreeGiftSheet.Get(id_row).minGem;
        int max = FreeGiftSheet.Get(id_row).maxGem;
        // Adding 1 makes the maximum reachable; min 10 and max 20 return a value from 10 to 20.
        return UnityEngine.Random.Range(min, max+1);
    }

    private int RandomGold(int id_row)
    {
        int min = FreeGiftSheet.Get(id_row).minGold;
        int max = FreeGiftSheet.Get(id_row).maxGold;
        return UnityEngine.Random.Range(min, max+1);
    }


    #endregion

    /// <summary>
    /// Puts both boxes back on looping idle animations, with normal on track 0 and epic on track 1,
    /// and unlocks navigation. While the free-gift tab is shown, it flips the stored box type and
    /// shows the matching panel, so the box on display alternates after each call.
    /// </summary>
    public void ResetAnimation()
    {
        // UnityEngine.Object overloads ==, so this check is false once the component has been
        // destroyed.
        if (this != null)
        {
            if (skeBoxNormal)
                skeBoxNormal.AnimationState.SetAnimation(0, "hopxanh", true);
            if (skeEpicNormal)
                skeEpicNormal.AnimationState.SetAnimation(1, "hopvang", true);
            
            if (lockNavigationObj)
                lockNavigationObj.SetActive(false);
            
            if (UISupplies.InFreeGiftTab)
            {
                SwitchBoxType();
                UpdateUIPanelBox();
            }
        }
    }

    #region Logic Normal Box

    public void OnClickWatchAdsNormalBox()
    {
        Debug.Log("Mobile");
        IronSourceManager.Instance.ShowRewardedAds(RewardedCompleteEventNormalBox);
        SoundBase._instance.ClickActionSound();
    }

    private void OnCompletedRewardedAdsNormalBox()
    {
        Debug.Log("Completed Ads NormalBox");
        _viewNormalBoxLeft--;
        if (_viewNormalBoxLeft <= 0)
        {
            buttonWatchAdsNormalBox.interactable = false;
            _viewNormalBoxLeft = 0;
        }

        // The seen count moves toward a claim. With 3 required and 2 seen, this makes 3, and
        // UpdateUI then shows the claim button.
        ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen++;
        ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Left = _viewNormalBoxLeft;
        UpdateUI();
    }

    /// <summary>
    /// Locks navigation (ResetAnimation unlocks it), zeroes the seen count so UpdateUI hides the
    /// claim button at once, and plays the shake then open animations. The reward popup and
    /// particle effect follow 1.1 seconds later through a DOTween delayed call.
    /// </summary>
    public void ActiveNormalBox()
    {
        lockNavigationObj.SetActive(true);
        
        ClientDataCache.FreeGift_Reward_Ads_Count_NormalBox_Seen = 0;
        LuckyBoxRewardUI.keyOpenLuckyBox = 0;
        skeBoxNormal.AnimationState.SetAnimation(0, "rung_hopxanh", false);
        // With a delay of 0, Spine queues the open animation to start when the shake on track 0
        // finishes.
        skeBoxNormal.AnimationState.AddAnimation(0, "open_hopxanh", false, 0);
        ZUIManager.Instance.EscIsBack = false;
        DOVirtual.DelayedCall(1.1f, () =>
        {
            effectLuckyNornal.Play(true);
            ZUIManager.Instance.OpenPopup(panelRewardLuckyBox);
        });
        NotificationUIAuto.instance.SetActiveNotifyUISupply();
        UpdateUI();
    }

    #endregion


    #region Logic Epic Box

    public void OnClickWatchAdsEpicBox()
    {
        Debug.Log("Mobile");
        IronSourceManager.Instance.ShowRewardedAds(RewardedCompleteEventEpicBox);
        SoundBase._instance.ClickActionSound();
    }

    private void OnCompletedRewardedAdsEpicBox()
    {
        War.Logger.Log("Completed Ads EpicBox");
        _viewEpicBoxLeft--;
        if (_viewEpicBoxLeft <= 0)
        {
            buttonWatchAdsEpicBox.interactable = false;
            _viewEpicBoxLeft = 0;
        }

        ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Seen++;
        ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Left = _viewEpicBoxLeft;
        UpdateUI();
    }

    /// <summary>
    /// Mirrors ActiveNormalBox for the epic box, using track 1, keyOpenLuckyBox 1 and the epic
    /// effect.
    /// </summary>
    public void ActiveEpicBox()
    {
        lockNavigationObj.SetActive(true);
        
        ClientDataCache.FreeGift_Reward_Ads_Count_EpicBox_Seen = 0;
        LuckyBoxRewardUI.keyOpenLuckyBox = 1;
        skeEpicNormal.AnimationState.SetAnimation(1, "rung_hopvang", false);
        skeEpicNormal.AnimationState.AddAnimation(1, "open_hopvang", false, 0);
        ZUIManager.Instance.EscIsBack = false;
        DOVirtual.DelayedCall(1.1f, () =>
        {
            effectLuckyEpic.Play(true);
            ZUIManager.Instance.OpenPopup(panelRewardLuckyBox);
        });
        NotificationUIAuto.instance.SetActiveNotifyUISupply();
        UpdateUI();
    }
    
    #endregion

    /// <summary>
    /// Toggles the stored type between 0 and 1; any value other than 0 becomes 0.
    /// </summary>
    private void SwitchBoxType()
    {
        var type = ClientDataCache.FreeGift_Box_Type;
        if (type==0)
            type = 1;
        else 
            type = 0;
        ClientDataCache.FreeGift_Box_Type = type;
    }

    /// <summary>
    /// Shows the panel for type 0 or 1; any other value hides both panels.
    /// </summary>
    private void UpdateUIPanelBox()
    {
        var type = ClientDataCache.FreeGift_Box_Type;
        panelNormalBox.SetActive(type == 0);
        panelEpicBox.SetActive(type == 1);
    }
}
