/*
 * Runs the level-map menu: keeps the star, gem, module and dogtag counters current through
 * currency events, opens popups and menus for buttons, switches shop and chest-wheel tabs, and
 * places the map character. Static fields carry state between scene loads: modePlay picks which
 * ClientDataCache per-mode values are used (0 Normal, 1 Hard, any other value Crazy), openLevel
 * and isWin describe the last level, and flags tell Start which popup to reopen. Level clicks from
 * LevelsMap store the clicked level for the current mode; SetMoveCharacter later reads that value
 * back to place the character, and ChosseModePlay reruns it after a mode switch.
 */
using System.Collections;
using System.Collections.Generic;
using Elite.Data;
using ZenveZa;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ShowPopUpChoose : MonoBehaviour
{
    public GameObject[] TypesPackShop;
    public GameObject[] LightTypesPackShop;
    public Text textDogtag;
    public Text textStar;
    public Text textGem;
    public Text textModule;
    public string[] arrayStringPopUp;
    private int levelHighestNormal;
    private int levelHighestHard;
    private int levelHighestCrazy;
    public SetLastLevelUnlock setLastLevelUnlock;
    public static int modePlay;

    // Level Play
    public static int openLevel;
    public static bool isWin;

    [Header("ChestWheel")]
    public GameObject[] ChestWheel;
    public GameObject[] LightChestWheel;

    [Header("Go UIUpgrade")]
    public Popup uiUpgrade;
    public static bool checkGoUIUpgrade;

    [Header("Go UISelectLevel")]
    public Popup uiselectMap;
    public Popup uiselectLevel;
    public static bool checkGoUISelectLevel;
    public static bool checkGoUISelectMap;

    // EndLess
    public static bool isFightEndLess;
    public Popup modeAssault;

    public static int theStarterWaveCleared;

    // BossFight
    public static bool isFightBoss;
    public Popup modeIntercept;
    public static int theStarterDamageDealtBoss;

    // Select Plane when play Intercept
    public static int curPlayer;

    public static string listPlane = "";

    public static event System.Action ChooseMode;

    private int _curlevel;

    /// <summary>
    /// Level clicks are handled only while this object is enabled; OnDisable removes the same
    /// handler.
    /// </summary>
    private void OnEnable()
    {
        LevelsMap.LevelSelected += OnLevelClicked;
    }

    private void OnDisable()
    {
        LevelsMap.LevelSelected -= OnLevelClicked;
    }

    void Start()
    {
        // WaitForSeconds runs on scaled time, so resetting the scale to 1 keeps the delays below
        // at their stated length whatever an earlier scene left.
        Time.timeScale = 1;
        if (MusicBase.Instance != null)
        {
            MusicBase.Instance.Play(0);
        }

        // Counters are filled once here, then kept current by the four events; OnDestroy removes
        // the same four handlers.
        UpdateStar();
        UpdateGem();
        UpdateModule();
        UpdateDogtag();

        GameUnit.StarUpdateSuccess += UpdateStar;
        GameUnit.GemUpdateSuccess += UpdateGem;
        GameUnit.ModuleUpdateSuccess += UpdateModule;
        DogTagHandler.OnDogTagChangedSuccess += UpdateDogtag;

        // These flags are set before the scene loads; each opens its popup 0.5 s after Start, and
        // both open if both are set. OnLevelClicked clears them.
        if (isFightEndLess)
        {
            StartCoroutine(DelayOpenPopUpAssault());
        }
        if (isFightBoss)
        {
            StartCoroutine(DelayOpenPopUpIntercept());
        }

        SetMoveCharacter();

        // Only the first set flag in this chain is handled and cleared; a flag further down stays
        // set until a later Start reaches it. Level selection opens the map popup first, then the
        // level popup.
        if (checkGoUIUpgrade)
        {
            ZUIManager.Instance.OpenPopup(uiUpgrade);
            checkGoUIUpgrade = false;
        }
        else if(checkGoUISelectLevel)
        {
            ZUIManager.Instance.OpenPopup(uiselectMap);
            ZUIManager.Instance.OpenPopup(uiselectLevel);
            checkGoUISelectLevel = false;
        }

        else if(checkGoUISelectMap)
        {
            ZUIManager.Instance.OpenPopup(uiselectMap);
            checkGoUISelectMap = false;
        }

        if (StepBarSelectPlane.isTryPlayGame == true)
        {
            StepBarSelectPlane.isTryPlayGame = false;
        }
        levelHighestNormal = ClientDataCache.LevelHighestNormalMode;
        levelHighestHard = ClientDataCache.LevelHighestHardMode;
        levelHighestCrazy = ClientDataCache.LevelHighestCrazyMode;

        // Raises the stored highest level of the current mode to LevelsMap.logLevelHighest and
        // never lowers it: Normal stored as 12 with logLevelHighest 15 becomes 15, while a stored
        // 20 stays 20.
        if (modePlay == 0)
        {
            if (levelHighestNormal <= LevelsMap.logLevelHighest)
            {
                levelHighestNormal = LevelsMap.logLevelHighest;
                ClientDataCache.LevelHighestNormalMode = levelHighestNormal;
            }
        }
        else if (modePlay == 1)
        {
            if (levelHighestHard <= LevelsMap.logLevelHighest)
            {
                levelHighestHard = LevelsMap.logLevelHighest;
                ClientDataCache.LevelHighestHardMode = levelHighestHard;
            }
        }
        else
        {
            if (levelHighestCrazy <= LevelsMap.logLevelHighest)
            {
                levelHighestCrazy = LevelsMap.logLevelHighest;
                ClientDataCache.LevelHighestCrazyMode = levelHighestCrazy;
            }
        }
    }

    


	private void OnDestroy()
	{
        GameUnit.StarUpdateSuccess -= UpdateStar;
        GameUnit.GemUpdateSuccess -= UpdateGem;
        GameUnit.ModuleUpdateSuccess -= UpdateModule;
        DogTagHandler.OnDogTagChangedSuccess -= UpdateDogtag;
    }
    public void CloseAndClearStackPopup()
    {
        // Both stack calls run only when the stack holds at least one popup.
        if (ZUIPopupStack.Instance.mAllStack.Count > 0)
        {
            ZUIPopupStack.Instance.CloseAllStack();
            ZUIPopupStack.Instance.ClearStack();
        }
    }
    IEnumerator DelayOpenPopUpAssault()
    {
        yield return new WaitForSeconds(0.5f);
        ZUIManager.Instance.OpenPopup(modeAssault);
    }
    IEnumerator DelayOpenPopUpIntercept()
    {
        yield return new WaitForSeconds(0.5f);
        ZUIManager.Instance.OpenPopup(modeIntercept);
    }

    public void UpdateStar()
    {
        textStar.text = GameUnit.Instance.StarNumber.ToString();
    }

    public void UpdateGem()
    {
        textGem.text = GameUnit.Instance.GemNumber.ToString();
    }

    public void UpdateModule()
    {
        // textModule may be left unassigned; Unity's object check treats a missing or destroyed
        // Text as false, and the counter is skipped.
        if (textModule)
        {
            textModule.text = GameUnit.Instance.ModuleNumber.ToString();
        }
    }

    public void UpdateDogtag(int amountChange = 0)
    {
        // The text is rebuilt from DogTagHandler whatever amountChange holds: 3 tags with a
        // maximum of 5 show "3/5".
        textDogtag.text = DogTagHandler.Instance.NumberOfDogTag.ToString() + "/" + DogTagHandler.MAX_DOGTAG_TO_GAINING.ToString();
    }

    public void OpenChargeDogTag()
    {
        // Does nothing while the shop menu is already the active menu.
        if (!ZUIManager.Instance.CurActiveMenu.name.Equals("MenuShop"))
        {
            SoundBase.instance.ClickActionSound();
            ZUIManager.Instance.OpenPopup("DogTagCharger");
        }
    }

    public void Play()
    {
        ZUIManager.Instance.ClosePopup();
        
    }

    public void FightBoss()
    {
        ZUIManager.Instance.OpenPopup(modeIntercept);
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    public void PlayEndLess()
    {
        string usaerName = AccountManager.Instance.Name;
        // Without an account name the registration popup opens instead; isShowRanking is set false
        // here and true in Ranking before UIRegister opens.
        if (string.IsNullOrEmpty(usaerName))
        {
            ProfileRanking.Instance.isShowRanking = false;
            EventItemUI.IsOnUIEvent = false;
            ZUIManager.Instance.OpenPopup("UIRegister");
        }
        else
        {
            ZUIManager.Instance.OpenPopup(modeAssault);
        }
        
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    public void Ranking()
    {
        string userName = AccountManager.Instance.Name;
        if (string.IsNullOrEmpty(userName))
        {
            EventItemUI.IsOnUIEvent = false;
            ProfileRanking.Instance.isShowRanking = true;
            ZUIManager.Instance.OpenPopup("UIRegister");
        }
        else
        {
            ZUIManager.Instance.OpenPopup("UILocalRanking");
        }

        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    public void OnlineReward()
    {
        ZUIManager.Instance.OpenPopup("PanelOnlineReward");
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    public void PlayPopUpEnoughMedal()
    {
        ZUIManager.Instance.EscIsBack = true;
    }

    public void OnLevelClicked(object sender, LevelReachedEventArgs args)
    {
        // Returns early when Fu.IsPointerOverUIObject() reports true, leaving all state unchanged.
        if (Fu.IsPointerOverUIObject())
        {
            return;
        }
        openLevel = args.Number;
        _curlevel = args.Number;
        // Clearing the mode flags keeps the next Start from reopening Assault or Intercept after a
        // map level.
        isFightBoss = false;
        isFightEndLess = false;
        Helper.isAssaultMode = false;
        Helper.isDemo = false;
        ZUIManager.Instance.OpenPopup(uiselectLevel);
        LevelsMap.GoToLevel(args.Number);
        LevelsMap._instance.SetCameraToCharacter();

        // The clicked level is stored for the current mode; SetMoveCharacter reads it back on
        // later calls.
        if (modePlay == 0)
        {
            ClientDataCache.OpenLevelNormal = openLevel;
        }
        else if (modePlay == 1)
        {
            ClientDataCache.OpenLevelHard = openLevel;
        }
        else
        {
            ClientDataCache.OpenLevelCrazy = openLevel;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    public void ShowPopUp(int st)
    {
        // st indexes arrayStringPopUp and must lie within it; the popup opens even when no
        // SoundBase exists, and only the click sound is skipped.
        ZUIManager.Instance.OpenPopup(arrayStringPopUp[st]);
        if (SoundBase._instance == null)
        {
            return;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }
    public void ClosePopup()
    {
        ZUIManager.Instance.ClosePopup();
        if (SoundBase._instance == null)
        {
            return;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    public void ShowMenu(string menuName)
    {
        ZUIManager.Instance.OpenMenu(menuName);
        if (SoundBase._instance == null)
        {
            return;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    // Những Type Shop
    public void TypePackShop(int st)
    {
        
        // Only entry st is shown, in both arrays; every other entry is hidden, and an st outside
        // the range hides them all. The loop runs over TypesPackShop, so LightTypesPackShop must
        // be at least as long. Null slots are skipped.
        for (int i = 0; i < TypesPackShop.Length; i++)
        {
            if (TypesPackShop[i] != null) TypesPackShop[i].SetActive(i == st);

            if (LightTypesPackShop[i] != null) LightTypesPackShop[i].SetActive(i == st);

        }
        if (SoundBase._instance == null)
        {
            return;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    // Type Chest Wheel
    public void TypeChestWheel(int st)
    {
        // Same pattern as TypePackShop, but bounded by LightChestWheel, so ChestWheel must be at
        // least as long.
        for (int i = 0; i < LightChestWheel.Length; i++)
        {
            if (ChestWheel[i] != null) ChestWheel[i].SetActive(i == st);

            if (LightChestWheel[i] != null) LightChestWheel[i].SetActive(i == st);

        }
        if (SoundBase._instance == null)
        {
            return;
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    public void ButtonAddStar()
    {
        // ForceToBack is set only when arriving from a different menu; the shop then opens on tab
        // 1 here and on tab 2 in ButtonAddGem.
        if (!ZUIManager.Instance.CurActiveMenu.name.Equals("MenuShop"))
        {
            ZUIManager.Instance.ForceToBack = true;
        }
        ZUIManager.Instance.OpenMenu("MenuShop");
        TypePackShop(1);
        ScrollMenuManager.Instance.SetScrollMenuWhenGoToShop();
        FirebaseLogger.LogButtonClick("Add_star", "Menu");
    }

    public void ButtonAddGem()
    {
        if (!ZUIManager.Instance.CurActiveMenu.name.Equals("MenuShop"))
        {
            ZUIManager.Instance.ForceToBack = true;
        }
        ZUIManager.Instance.OpenMenu("MenuShop");
        TypePackShop(2);
        ScrollMenuManager.Instance.SetScrollMenuWhenGoToShop();
        FirebaseLogger.LogButtonClick("Add_gems", "Menu");
    }

    public void Yes()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
        Application.Quit();
    }

    public void No()
    {
        ZUIManager.Instance.Back();
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }

    /// <summary>
    /// Static, so only the first SetMoveCharacter call in the process uses the Normal highest
    /// level; every later call uses the stored open level of the current mode.
    /// </summary>
    private static bool firstInGame = true;

    public void ChosseModePlay(int st)
    {
        // modePlay is set first because SetMoveCharacter reads it; ChooseMode is raised last,
        // after the map and character are updated.
        modePlay = st;
        LevelsMap._instance.Reset();
        setLastLevelUnlock.SetPosLastUnlock();
        SetMoveCharacter();
        SoundBase._instance.PlayOne(SoundBase._instance.ChonMode);
        FirebaseLogger.LogButtonClick("Chon_mode", "Menu");
        ChooseMode?.Invoke();
    }

    private void SetMoveCharacter()
    {
        if (firstInGame == false)
        {
           
            if (modePlay == 0)
            {
                _curlevel = ClientDataCache.OpenLevelNormal;
            }
            else if (modePlay == 1)
            {
                _curlevel = ClientDataCache.OpenLevelHard;
            }
            else
            {
                _curlevel = ClientDataCache.OpenLevelCrazy;
            }
            
        }
        else
        {
            _curlevel = ClientDataCache.LevelHighestNormalMode;
            firstInGame = false;
        }
        War.Logger.Log("Current lv to move: " + _curlevel);

        // A stored 0 falls back to level 1 for both the target and openLevel.
        if (_curlevel == 0)
        {
            _curlevel = 1;
            openLevel = 1;
        }
        // Nếu click tắt popup
        if (!isWin)
        {
            LevelsMap.GoToLevel(_curlevel);
            LevelsMap._instance.SetCameraToCharacter();
        }
        else // Nếu Win
        {
            // After a win below level 50 the character is first placed on the played level and
            // then walks to the next one through Wait; at 50 or more it is only placed. isWin is
            // cleared so the next call does not repeat this.
            if (_curlevel < 50)
            {
                StartCoroutine(Wait());
            }
            else
            {
                LevelsMap.GoToLevel(_curlevel);
            }
            LevelsMap._instance.SetCameraToCharacter();
            isWin = false;
        }
    }

    IEnumerator Wait()
    {
        // Example: a Hard win on level 7 places the character on 7, and 0.5 s later OpenLevelHard
        // becomes 8 and the walk to 8 starts.
        LevelsMap.GoToLevel(_curlevel);
        yield return new WaitForSeconds(0.5f);

        if (modePlay == 0)
        {
            ClientDataCache.OpenLevelNormal = (_curlevel + 1);
        }
        else if (modePlay == 1)
        {
            ClientDataCache.OpenLevelHard = (_curlevel + 1);
        }
        else
        {
            ClientDataCache.OpenLevelCrazy = (_curlevel + 1);
        }
        LevelsMap._instance.WalkToLevelInternal((_curlevel + 1));
    }
    public void PlaySoundClick()
    {
        SoundBase._instance.PlayOne(SoundBase._instance.Click);
    }
}
