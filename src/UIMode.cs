/*
 * Runs one mode's aircraft picker and reward track, for either the endless (INFINITY) mode or the
 * boss mode. Init builds four aircraft entries: the first two are fixed, the last two come from
 * the two decimal digits of a cached random number, and entries already flown are marked from a
 * four-digit choice code. Play adds the chosen entry's digit to that code, stores it in the cache,
 * sets the mode flags and loads the loading scene. Start runs Init before clearing the fight
 * flags, because Init reads those flags to decide whether the reward progress animates.
 */
using DG.Tweening;
using Elite.Data;
using I2.Loc;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Coffee.UIExtensions;

/// <summary>
/// Awake fetches the required component, so it must be present on the same object.
/// </summary>
[RequireComponent(typeof(UIScrollRewardModeManager))]
public class UIMode : MonoBehaviour
{
    public PlayMode mode;
    public Sprite[] aircratfArtWork;
    public Text highestText;
    public RequiredAircarftItem[] items;
    [Header("Notification Area")]
    public GameObject warningPlayed;
    public GameObject warningRequired;
    public GameObject reachTheEndObj;

    private UIScrollRewardModeManager _scrollReward;

    private int _selectionIndex;

    /// <summary>
    /// Four-digit code with one digit per entry: thousands for entry 0, hundreds for 1, tens for 2,
    /// units for 3. A nonzero digit means that entry was already chosen, e.g. 1010 marks entries 0
    /// and 2.
    /// </summary>
    private int _chosenBefore;
    private bool _isInitialized;


    private void Awake()
    {
        _scrollReward = GetComponent<UIScrollRewardModeManager>();
    }

    private void OnEnable()
    {
        // The first OnEnable comes before Start, so auto-picking waits for Start and then runs on
        // each later enable.
        if(_isInitialized)
        {
            AutoPickAC();
        }
    }

    private void Start()
    {
        //Set high score
        int highScore = mode == PlayMode.INFINITY ? OnlineCache.EndlessScore : OnlineCache.InterceptScore;
        highestText.text = string.Format(ScriptLocalization.highest, Helper.GetValueMinified(highScore, true));

        //Init
        Init();
        AutoPickAC();

        //Reset flag
        ShowPopUpChoose.isFightBoss = false;
        ShowPopUpChoose.isFightEndLess = false;
        Helper.isAssaultMode = false;
        // These run after Init, so the reward setup compares the previous starter values with the
        // current cache before the starter values catch up.
        ShowPopUpChoose.theStarterWaveCleared = ClientDataCache.AssaultWaveCleared;
        ShowPopUpChoose.theStarterDamageDealtBoss = ClientDataCache.BossDamageDealt;

        //Listenning Reward Reaching End Event
        _scrollReward.ReachTheEnd += ReachEndOfData;
        _isInitialized = true;
    }

    private void OnDestroy()
    {
        _scrollReward.ReachTheEnd -= ReachEndOfData;
    }

    public void Init()
    {
        _chosenBefore = mode == PlayMode.INFINITY ? ClientDataCache.AssaultACChosen : ClientDataCache.BossACChosen; // Kind of settings saved, if server change these params (Others which not in[0, 1, 2, 3]), this feature will be replaced by rotation function
        var randomNumber = mode == PlayMode.INFINITY ? ClientDataCache.AssaultRandomAC : ClientDataCache.BossRandomAC;//10, 12, 3, 20, ... (0, 1, ... , 3)

        items[0].Init(0, aircratfArtWork[0]);
        items[1].Init(1, aircratfArtWork[1]);
        // Each digit indexes the artwork array and becomes the entry's ID, e.g. 23 gives entries 2
        // and 3; a digit past the array's end would throw.
        items[2].Init(randomNumber / 10, aircratfArtWork[randomNumber / 10]);//use division
        items[3].Init(randomNumber % 10, aircratfArtWork[randomNumber % 10]);//use modulus

        //Check unlocked state, disable if chosen before
        if (_chosenBefore / 1000 > 0) items[0].SetUsed();
        if ((_chosenBefore % 1000) / 100 > 0) items[1].SetUsed();
        if ((_chosenBefore % 100) / 10 > 0) items[2].SetUsed();
        if (_chosenBefore % 10 > 0) items[3].SetUsed();

        //Setup scroll reward and setup UI
        var waveOrDamageDealt = mode == PlayMode.INFINITY ? ShowPopUpChoose.theStarterWaveCleared : ShowPopUpChoose.theStarterDamageDealtBoss;
        var infoWave = mode == PlayMode.INFINITY ? ClientDataCache.AssaultWaveCleared : ClientDataCache.BossDamageDealt;
        _scrollReward.Setup(waveOrDamageDealt, infoWave);
        if (!_scrollReward.ReachedLast)
        {
            // The progress animation starts only after coming back from a fight in either mode;
            // otherwise it is just set.
            if(ShowPopUpChoose.isFightEndLess || ShowPopUpChoose.isFightBoss) _scrollReward.SetProgressAndStart();
            else _scrollReward.SetProgress();
        }
    }

    public void ResetProcess()
    {
        // Like Init, but every entry is marked unused and reward progress is reset instead of
        // being set up.
        _chosenBefore = mode == PlayMode.INFINITY ? ClientDataCache.AssaultACChosen : ClientDataCache.BossACChosen; // Kind of settings saved, if server change these params (Others which not in[0, 1, 2, 3]), this feature will be replaced by rotation function
        var randomNumber = mode == PlayMode.INFINITY ? ClientDataCache.AssaultRandomAC : ClientDataCache.BossRandomAC;//10, 12, 3, 20, ... (0, 1, ... , 3)

        items[0].Init(0, aircratfArtWork[0]);
        items[1].Init(1, aircratfArtWork[1]);
        items[2].Init(randomNumber / 10, aircratfArtWork[randomNumber / 10]);//use division
        items[3].Init(randomNumber % 10, aircratfArtWork[randomNumber % 10]);//use modulus
        items[0].SetUnused();
        items[1].SetUnused();
        items[2].SetUnused();
        items[3].SetUnused();

        _scrollReward.ResetProgress();
    }

    void ReachEndOfData()
    {
        reachTheEndObj.SetActive(true);
    }

    public void SelectAircraft(int index)
    {
        for (var i = 0; i < items.Length; i++)
        {
            // Exactly one entry is selected, and the index is remembered for Play.
            items[i].SetSelect(i == index);
        }

        _selectionIndex = index;
    }

    private void AutoPickAC()
    {
        if (_selectionIndex >= 0)
        {
            // The current pick is cleared first, then the first entry that is not selected is
            // chosen, falling back to entry 0 when all are selected.
            items[_selectionIndex].SetSelect(false);
        }

        var changeIndex = -1;

        for (var i = 0; i < items.Length; i++)
        {
            if (!items[i].IsSelected)
            {
                changeIndex = i;
                break;
            }
        }

        if (changeIndex >= 0)
        {
            _selectionIndex = changeIndex;
            items[changeIndex].SetSelect(true);
        }
        else
        {
            _selectionIndex = 0;
            items[0].SetSelect(true);
        }
    }

    public void Play() // call in hirarchy
    {
        // Touches are ignored while the reward track blocks input.
        if (_scrollReward.PreventTouch) return;

        if (items[_selectionIndex].IsUnlocked)
        {
            // A selected entry shows the already-played warning and returns before the click
            // sound.
            if (items[_selectionIndex].IsSelected)
            {
                warningPlayed.SetActive(true);
                return;
            }
            else
            {
                // Adds the entry's digit to the code: index 0 adds 1000 and index 3 adds 1.
                _chosenBefore += (int)Mathf.Pow(10, (3 - _selectionIndex));
                AirCraftKind kind = (AirCraftKind)items[_selectionIndex].ID;

                AirCraftHandler.Instance.ChooseAirCraft(kind);
                ShowPopUpChoose.openLevel = 0;

                if (mode == PlayMode.INFINITY)
                {
                    ClientDataCache.AssaultACChosen = _chosenBefore;
                    ShowPopUpChoose.isFightEndLess = true;
                    Helper.isAssaultMode = true;
                }
                else
                {
                    ClientDataCache.BossACChosen = _chosenBefore;
                    ShowPopUpChoose.isFightBoss = true;
                    Helper.isAssaultMode = false;
                }

                // The code and mode flags are written before the scene load, so the loading scene
                // and the next visit to this screen can read them.
                SceneManager.LoadScene("Loading");
            }
        }
        else
        {
            warningRequired.SetActive(true);
        }
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }

    public void OnClose()
    {
        // Closing is blocked while the reward track prevents touches.
        if (_scrollReward.PreventTouch) return;

        ZUIManager.Instance.Back();
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1f);
    }
}
