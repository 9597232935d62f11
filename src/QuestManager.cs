/*
 * Runs the daily quest cycle: it decides at startup whether to start a new day, counts down to the
 * next reset, picks which quests are open and draws the milestone strip. Start resets when this is
 * the first run, when no quest is open, when no timestamp is cached or when the calendar day has
 * changed; otherwise it only restores progress. OnDestroy saves the timestamp that the next Start
 * compares with. A reset clears ProgressQuest's reward flags, the handler's quests and every
 * BarQuest, redraws the strip, then opens up to five random quests. The BarQuest rows are shown
 * once their data is open.
 */
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using MEC;
using Sirenix.OdinInspector;
using ZenveZa;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QuestManager : MonoBehaviour
{
    public static QuestManager instance;
    public GameObject groupUI;
    [HideInInspector]
    public UnityEvent eventsClaim;
    [ReadOnly]
    public int numberQuestComplete = 0;
    public Color colorTxtStateOneProgress;
    public Color colorTxtStateTwoProgress;

    public Sprite sprActiveLightIconQuest;
    public Sprite sprNonActiveLightIconQuest;

    public List<BarQuest> listQuestBarObject;
    public Text txtTimerResetQuest;

    public Sprite sprProgress, sprProgressComplete;

    /// <summary>
    /// With 3 h 5 min 9 s left this renders " 03:05:09".
    /// </summary>
    string formatUpdateTextTimer = " {0:D2}:{1:D2}:{2:D2}";
    private System.TimeSpan timer;

    int _timeLeft;
    const string FMT = "O";

    public static System.Action OnResetQuest;
    System.Random rnd = new System.Random();

    void Awake()
    {
        if (instance == null)
        {
            instance = GetComponent<QuestManager>();
        }

        foreach (var item in listQuestBarObject)
        {
            // All rows start hidden until SetupQuestUI shows the open ones.
            item.gameObject.SetActive(false);
        }
    }



    private void OnEnable()
    {
        // The countdown restarts from the seconds left in the day every time the manager is
        // enabled.
        _timeLeft = Helper.CalculateTimeLeftInDay();
        timer = System.TimeSpan.FromSeconds(_timeLeft);
    }

    private void OnDestroy()
    {
        instance = null;
        // Matches the subscription made in Start.
        DailyQuestHandler.NumberOfMissionCompleteChanged -= NumberQuestCompleteHandle;
        // Written with the exact format and culture that Start parses, so ParseExact can read it
        // back.
        string now = System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        ClientDataCache.QuestLastTime = now;
    }

    void Start()
    {
        DailyQuestHandler.NumberOfMissionCompleteChanged += NumberQuestCompleteHandle;
        foreach (var item in listQuestBarObject)
        {
            item.SetupBarQuest();
        }

        if (ClientDataCache.InitFirstQuest == 0)
        {
            ClientDataCache.InitFirstQuest = 1;
            ForceResetQuest();
            War.Logger.Log("Force clear quest due to first time");
        }
        else
        {
            bool noQuest = PersistentSingleton<DailyQuestHandler>.Instance.CheckNoQuest();
            if (noQuest)
            {
                War.Logger.Log("Force clear quest due to no quest");
                ForceResetQuest();
                OnResetQuest?.Invoke();
            }
            else
            {
                string questLastTime = ClientDataCache.QuestLastTime;
                if (string.IsNullOrEmpty(questLastTime))
                {
                    War.Logger.Log("Force clear quest due to no cache");
                    ForceResetQuest();
                }
                else
                {
                    var lastTime = System.DateTime.ParseExact(questLastTime, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                    // Compares calendar dates only, so any time on a new day triggers a reset.
                    if (System.DateTime.Now.Date != lastTime.Date)
                    {
                        War.Logger.Log("Force clear quest due to differrent day");
                        ForceResetQuest();
                        OnResetQuest?.Invoke();
                    }
                    else
                    {
                        War.Logger.Log("set up progress");
                        SetupProgressQuest();
                    }
                }
            }
        }

        // Runs on every path so the rows match the open flags after any reset.
        SetupQuestUI();
    }

    void NumberQuestCompleteHandle(int numberComplete)
    {
        numberQuestComplete = numberComplete;
    }

    /// <summary>
    /// Counts rows whose quest is open and has reached its target, whether claimed or not.
    /// </summary>
    public int NumberQuestCompleted()
    {
        int n = 0;
        foreach (var item in listQuestBarObject)
        {
            if (item.IsCompleted())
            {
                n++;
            }
        }
        return n;
    }

    /// <summary>
    /// Draws the five-step strip from the handler's count of claimed quests. For example, a count
    /// of 3 lights icon 3, sets the slider to 3 and pays reward 1 once. A count of 5 lights no icon
    /// and pays reward 3. Above 5, only the slider moves.
    /// </summary>
    public void SetupProgressQuest()
    {
        numberQuestComplete = PersistentSingleton<DailyQuestHandler>.Instance.NumberOfMissionComplete;
        ProgressQuest.instance.slideProgressQuest.value = 0;
        // Every icon is dimmed first so only the current step ends up lit.
        for (int i = 0; i < 5; i++)
        {
            Image iconLightIconQuest = ProgressQuest.instance.listIcon[i];
            iconLightIconQuest.sprite = sprNonActiveLightIconQuest;
            iconLightIconQuest.SetNativeSize();
        }

        if (numberQuestComplete < 5)
        {
            Image iconL = ProgressQuest.instance.listIcon[numberQuestComplete];
            iconL.sprite = sprActiveLightIconQuest;
            iconL.SetNativeSize();
        }
        else if (numberQuestComplete == 5)
        {
            Image iconL = ProgressQuest.instance.listIcon[4];
            iconL.sprite = sprNonActiveLightIconQuest;
            iconL.SetNativeSize();
        }

        ProgressQuest.instance.slideProgressQuest.value = numberQuestComplete;
        if (numberQuestComplete <= 5)
        {
            if (numberQuestComplete.Equals(3)) // P2
            {
                ProgressQuest.instance.OpenR1();
            }
            else if (numberQuestComplete.Equals(5)) // R3
            {
                ProgressQuest.instance.OpenR3();
            }
        }
    }

    /// <summary>
    /// Returns whether the completed count equals any value in the array.
    /// </summary>
    bool CheckValueQuestCom(int[] values)
    {
        for (int i = 0; i < values.Length; i++)
        {
            if (numberQuestComplete == values[i])
            {
                return true;
            }
        }
        return false;
    }

    void Reset()
    {
        // 86400 seconds, a full day.
        timer = System.TimeSpan.FromSeconds(86400);
    }

    void Update()
    {
        // Unscaled time keeps the countdown running while the game's time scale is changed.
        timer = timer.Subtract(System.TimeSpan.FromSeconds(Time.unscaledDeltaTime));

        // The countdown keeps falling while the panel is hidden, but the reset and the label only
        // happen while it is visible.
        if (groupUI.activeInHierarchy)
        {
            if (timer.TotalSeconds <= 0)
            {
                eventsClaim.Invoke();
                ResetQuest();
                OnResetQuest?.Invoke();
            }
            else
            {
                txtTimerResetQuest.text = ScriptLocalization.quest_reset_in + string.Format(formatUpdateTextTimer, timer.Hours, timer.Minutes, timer.Seconds);
            }
        }
    }

    [Button]
    private void ResetQuest()
    {
        txtTimerResetQuest.text = string.Empty;

        // The timer is restored to a full day at once, so the next frames do not reset again.
        Reset();

        PersistentSingleton<DailyQuestHandler>.Instance.ResetQuests();
        ForceResetQuest();
    }

    /// <summary>
    /// Order matters: rewards and data are cleared before the rows redraw, and the strip is redrawn
    /// before new quests are opened.
    /// </summary>
    private void ForceResetQuest()
    {
        // Set Progress Quest collection
        ProgressQuest.instance.ResetRewardQuest();
        // Set Daily quest collection
        PersistentSingleton<DailyQuestHandler>.Instance.ResetQuests();
        // Set UI quest
        foreach (var item in listQuestBarObject)
        {
            item.ResetQuest();
        }
        SetupProgressQuest();
        GetRandomQuest();
    }

    [Button]
    public void GetRandomQuest()
    {
        foreach (var item in listQuestBarObject)
        {
            item.gameObject.SetActive(false);
        }

        //Random quest
        var picked = listQuestBarObject.OrderBy(item => rnd.Next()).Take(5);
        List<BarQuest> pickedBars = picked.ToList();
        int count = pickedBars.Count;
        for (int i = 0; i < count; i++)
        {
            PersistentSingleton<DailyQuestHandler>.Instance.OpenQuest(pickedBars[i].typeQuest);
        }

        // The true argument makes the delay ignore time scale; the rows are shown 0.03 s later
        // from the handler's open flags.
        DOVirtual.DelayedCall(.03f, () =>
        {
            SetupQuestUI();
            if (NotificationUIAuto.instance)
            {
                NotificationUIAuto.instance.CheckQuestAndAchievement();
            }

            System.GC.Collect();
        }, true);
    }

    void SetupQuestUI()
    {
        foreach (var item in listQuestBarObject)
        {
            if (item.data.isOpen)
            {
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Plays the given clip, or the click sound when none is passed.
    /// </summary>
    public void PlaySound(AudioClip clipInput = null)
    {
        if(clipInput != null)
        {
            SoundBase._instance.PlayOne(clipInput, 1);
        }
        else
        {
            SoundBase._instance.PlayOne(SoundBase.instance.Click, 1);
        }
        
    }
}
