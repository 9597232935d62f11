/*
 * Keeps the menu's notification badges in step with game state: supply tickets and claimable
 * boxes, completed or claimable quests and achievements, and advanced upgrade tabs. Start
 * subscribes handlers to static events on GameUnit, AchievementHandler and DailyQuestHandler, then
 * calls TrackingNotify once to set every badge from current values; OnDestroy removes the same
 * handlers. The three ticket handlers cache whether each count is above zero in private flags,
 * which SetActiveNotifyUISupply combines with FreeGiftTab checks for the Supply button and its two
 * tabs. Completion events switch quest badges on, and claim events recompute them from each
 * handler's CheckCanClaim.
 */
using Elite.Data;
using UnityEngine;

public class NotificationUIAuto : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake that finds it null, and cleared in OnDestroy.
    /// </summary>
    public static NotificationUIAuto instance;
    [Header("UISupply")] 
    public GameObject objNotifyUISupply; 
    public GameObject objNotifyUISupply_FreeGiftTab; 
    public GameObject objNotifyUISupply_SuppliesTab; 
    public GameObject objNotifyNormalBoxButton; 
    public GameObject objNotifyEpicBoxButton;
    public GameObject objNotifySpinTicket;
    
    [Space(10)]
    public GameObject objNotifyQuest;
    public GameObject objNotifyTabQuest;
    public GameObject objNotifyTabAchievement;

    [Space(10)] 
    public MenuAdvancedUpgrade menuAdvancedUpgrade;
    
    public FreeGiftTab freeGiftTab;
    public GameObject    objNotifyAdvanced;
    
    [Space(10)] 
    public GameObject objNotifyAssaultButton;       
    public GameObject objNotifyInterceptButton;      

    private void Awake()
    {
        if (instance == null)
        {
            instance = GetComponent<NotificationUIAuto>();
        }

    }

    /// <summary>
    /// Cached "count above zero" results from the ticket handlers. SetActiveNotifyUISupply reads
    /// them, so they must be set before it runs; TrackingNotify does this by calling the ticket
    /// handlers first.
    /// </summary>
    private bool _chestSpin;
    private bool _chestNormalBox;
    private bool _chestEpicBox;
    /// <summary>
    /// Subscribed here rather than in Awake. TrackingNotify below needs GameUnit.Instance,
    /// AchievementHandler.Instance and DailyQuestHandler.Instance to exist already.
    /// </summary>
    void Start()
    {
        
        GameUnit.ModuleUpdateSuccess          += ShowAdvancedUpgradeUINotifyUI;

        GameUnit.NormalBoxTicketUpdateSuccess += HandleNormalBox;
        GameUnit.EpicBoxTicketUpdateSuccess   += HandleEpicBox;
        GameUnit.SpinTicketUpdateSuccess      += HandleCheckSpin;
        AchievementHandler.AchievementComplete  += OnAchievementComplete;
        DailyQuestHandler.DailyquestCompleted   += OnDailyQuestComplete;
        AchievementHandler.AchievementClaim     += OnAchievementClaim;
        DailyQuestHandler.DailyQuestClaimed     += OnDailyQuestClaim;
        // Each combat button badge is shown unless its chosen value in ClientDataCache equals
        // 1111. It is read once here, and no event in this class refreshes it.
        objNotifyAssaultButton.SetActive(ClientDataCache.AssaultACChosen != 1111);
        objNotifyInterceptButton.SetActive(ClientDataCache.BossACChosen != 1111);
        
        TrackingNotify();
    }
    
    /// <summary>
    /// Refreshes the Quest icon and the Achievement tab badge. The Daily Quest tab badge is left as
    /// it was.
    /// </summary>
    public void CheckQuestAndAchievement(){
        OnAchievementClaim();
    }

   
    private void OnDestroy()
    {
        instance = null;
        GameUnit.ModuleUpdateSuccess          -= ShowAdvancedUpgradeUINotifyUI;
        GameUnit.NormalBoxTicketUpdateSuccess -= HandleNormalBox;
        GameUnit.EpicBoxTicketUpdateSuccess   -= HandleEpicBox;
        GameUnit.SpinTicketUpdateSuccess      -= HandleCheckSpin;
        AchievementHandler.AchievementComplete  -= OnAchievementComplete;
        DailyQuestHandler.DailyquestCompleted   -= OnDailyQuestComplete;
        AchievementHandler.AchievementClaim     -= OnAchievementClaim;
        DailyQuestHandler.DailyQuestClaimed     -= OnDailyQuestClaim;
    }

    #region Notify UI Supply

    public void SetActiveNotifyUISupply()
    {
        // Spin tickets count toward the Free Gift tab, not the Supplies tab. Example: normal 0,
        // epic 2, spin 0 and no claimable free box gives Supplies tab on, Free Gift tab off and
        // Supply button on.
        var suppliesTabNotify = _chestNormalBox || _chestEpicBox;
        var freeGiftTabNotify = freeGiftTab.CheckIfNormalBoxCanClaim() || freeGiftTab.CheckIfEpicBoxCanClaim() || _chestSpin;

        objNotifyUISupply.SetActive(suppliesTabNotify || freeGiftTabNotify);
        objNotifyUISupply_SuppliesTab.SetActive(suppliesTabNotify);
        objNotifyUISupply_FreeGiftTab.SetActive(freeGiftTabNotify);
    }


    #endregion
    
    private void HandleCheckSpin()
    {
        _chestSpin = GameUnit.Instance.SpinTicketNumber > 0;
        objNotifySpinTicket.SetActive(GameUnit.Instance.SpinTicketNumber > 0);
        SetActiveNotifyUISupply();
    }

    private void HandleNormalBox()
    {
        _chestNormalBox = GameUnit.Instance.NormalBoxTicketNumber > 0;
        objNotifyNormalBoxButton.SetActive(_chestNormalBox);
        SetActiveNotifyUISupply();
    }

    private void HandleEpicBox()
    {
        _chestEpicBox = GameUnit.Instance.EpicBoxTicketNumber > 0;
        objNotifyEpicBoxButton.SetActive(_chestEpicBox);
        SetActiveNotifyUISupply();
    }


    #region Notify Quest
    
    /// <summary>
    /// Completion turns the badges on without checking whether anything can be claimed. Only the
    /// claim handlers turn them off again.
    /// </summary>
    private void OnDailyQuestComplete()
    {
        if (!objNotifyQuest.activeInHierarchy)
        {
            objNotifyQuest.SetActive(true);
        }

        objNotifyTabQuest.SetActive(true);
    }

    private void OnAchievementComplete()
    {
        if (!objNotifyQuest.activeInHierarchy)
        {
            objNotifyQuest.SetActive(true);
        }
        
        objNotifyTabAchievement.SetActive(true);
    }
    
    /// <summary>
    /// The event arguments are not used. Both badges are recomputed from the handlers' current
    /// claim state.
    /// </summary>
    private void OnDailyQuestClaim(DailyQuestType arg1, int arg2, int arg3)
    {
        if (!CheckAchievementAndDailyQuestClaim())
        {
            objNotifyQuest.SetActive(false);   
        }
        else
        {
            objNotifyQuest.SetActive(true);
        }

        if (!DailyQuestHandler.Instance.CheckCanClaim())
        {
            objNotifyTabQuest.SetActive(false);
        }
        else
        {
            objNotifyTabQuest.SetActive(true);
        }
    }
    
    private void OnAchievementClaim()
    {
        if (!CheckAchievementAndDailyQuestClaim())
        {
            objNotifyQuest.SetActive(false);   
        }
        else
        {
            objNotifyQuest.SetActive(true);
        }
        
        if (!AchievementHandler.Instance.CheckCanClaim())
        {
            objNotifyTabAchievement.SetActive(false);
        }
        else
        {
            objNotifyTabAchievement.SetActive(true);
        }
    }

    /// <summary>
    /// Chỉ để hiển thị icon Quest. Còn hiển thị trên từng Tab nào thì đã xử lí trong từng hàm 1
    /// </summary>
    /// <returns></returns>
    bool CheckAchievementAndDailyQuestClaim()
    {
        // True when either the achievement handler or the daily quest handler reports something to
        // claim. The result is also written to the console through print.
        bool isCanClaim = false;
        if (AchievementHandler.Instance.CheckCanClaim() || DailyQuestHandler.Instance.CheckCanClaim())
        {
            isCanClaim = true;
        }

        print("IS Can claim: achieve and daily quest: " + isCanClaim);
        return isCanClaim;
    }
    
    #endregion
    
    

    #region Notify Advanced Upgrade

    /// <summary>
    /// Returns true as soon as one tab in menuAdvancedUpgrade.listAdvancedTab reports
    /// CheckConditionBlink. An empty list gives false.
    /// </summary>
    private bool CheckAdvancedUpgrade()
    {
        var listAdvanceUIupgradeTabs = menuAdvancedUpgrade.listAdvancedTab;
        foreach (var advancedTab in listAdvanceUIupgradeTabs)
        {
            if (advancedTab.CheckConditionBlink())
                return true;
        }

        return false;
    }

    public void ShowAdvancedUpgradeUINotifyUI()
    {
        objNotifyAdvanced.SetActive(CheckAdvancedUpgrade());
    }

    #endregion

    /// <summary>
    /// Order matters: the three ticket handlers set the cached flags before SetActiveNotifyUISupply
    /// combines them.
    /// </summary>
    public void TrackingNotify()
    {
        HandleCheckSpin();
        HandleNormalBox();
        HandleEpicBox();
        OnAchievementClaim();
        SetActiveNotifyUISupply();
        ShowAdvancedUpgradeUINotifyUI();
    }
}
