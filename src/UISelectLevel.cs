/*
 * Drives the level-select panel for one level: on enable it picks the highest unlocked difficulty,
 * loads that difficulty's rewards from RewardWhenCompleteMissionSheet, and refreshes lock marks,
 * selection marks, challenge ticks, reward labels and the play button. Progress comes from
 * ClientDataCache star records per level and difficulty, the level's own lock from LevelsMap, and
 * play cost from DogTagHandler. The chosen difficulty is mirrored into ShowPopUpChoose.modePlay,
 * and playing spends dog tags and loads the Loading scene.
 */
using Coffee.UIExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISelectLevel : MonoBehaviour
{
    public Text txtLevel;

    public Image[] imagesDifficultySelect; // 0: normal, 1: hard, 2: crazy
    public Image[] imagesDifficultyLock;
    public Image[] imagesChallengeDone; // 0: Win, 1: No GoldenHour, 2: No HP

    [Space(10)]
    public Image rewardStarTick;
    public Image rewardGemTick;
    public Image rewardModuleTick;

    [Space(10)]
    public Text rewardStarValues;
    public Text rewardGemValues;
    public Text rewardModuleValues;

    [Space(10)]
    public Popup uiUpgradePopup;

    public Button buttonPlay;
    /// <summary>
    /// Enabled while play is not allowed and disabled while it is; it may be absent, which
    /// UpdateUIPlayButton checks.
    /// </summary>
    private UIEffect _playEffect;

    private int _currentLevel;
    private int _currentModeChosen; // 0: normal, 1: hard, 2: crazy

    [Space(10)]
    private int starToAdd;
    private int gemToAdd;
    private int moduleToAdd;

    /// <summary>
    /// Upper bound for GetHighestDifficulty's scan; the image arrays are iterated by their own
    /// lengths instead.
    /// </summary>
    private const int NUMBER_DIFFICULTY = 3; // 0: normal, 1: hard, 2: crazy

    private void Awake()
    {
        _playEffect = buttonPlay.GetComponent<UIEffect>();

    }

    private void OnEnable()
    {
        // Subscribes and refreshes the play button before the early return, so the button follows
        // dog tag changes even when the same level is reopened.
        DogTagHandler.OnDogTagChangedSuccess += OnDogTagChange;
        OnDogTagChange(0);

        // Reopening the same level keeps the chosen difficulty and the rest of the UI. _currentLevel
        // starts at 0, so the first open with level 1 or above always refreshes.
        if (_currentLevel == ShowPopUpChoose.openLevel) return;

        _currentLevel = ShowPopUpChoose.openLevel;
        txtLevel.text = "Level " + _currentLevel;

        _currentModeChosen = GetHighestDifficulty();
        ShowPopUpChoose.modePlay = _currentModeChosen;

        FetchDataFromSheet();
        UpdateUIDifficultyButton();
        UpdateUISelectDifficulty();
        UpdateUIChallengeComplete();
        UpdateUIReward();
        UpdateUIPlayButton();
    }

    private void OnDisable()
    {
        // Pairs with the subscription in OnEnable so a hidden panel stops receiving dog tag
        // events.
        DogTagHandler.OnDogTagChangedSuccess -= OnDogTagChange;
    }

    public void OnClickButtonMap()
    {
        ZUIManager.Instance.Back();
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

    public void OnClickButtonUpgrade()
    {
        ZUIManager.Instance.OpenPopup(uiUpgradePopup);
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

    public void OnClickButtonPlay()
    {
        // Without enough dog tags nothing happens, not even the click sound.
        if (DogTagHandler.Instance.DogTagAvailableForPlay(DogTagHandler.Instance.DogTagPerPlayCampaign))
        {
            StepBarSelectPlane.isTryPlayGame = false;

            // Tags are deducted before the scene load starts.
            DogTagHandler.Instance.MinusDogTag(DogTagHandler.Instance.DogTagPerPlayCampaign);

            string gameScreen = "Loading"; // note this has to be included in build setting scenes in list
            SceneManager.LoadScene(gameScreen);

            SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
        }
    }

    /// <summary>
    /// The changed amount is ignored; only the play button state depends on dog tags here.
    /// </summary>
    void OnDogTagChange(int amount)
    {
        UpdateUIPlayButton();
    }

    public void OnClickChangeDifficulty(int changeToDifficulty)
    {
        // Clicking the current difficulty again returns early with no refresh and no sound.
        if (_currentModeChosen == changeToDifficulty) return;

        _currentModeChosen = changeToDifficulty;

        // Rewards are fetched first because UpdateUIReward prints the values this step stores.
        FetchDataFromSheet();
        UpdateUISelectDifficulty();
        UpdateUIChallengeComplete();
        UpdateUIReward();
        UpdateUIPlayButton();
        ShowPopUpChoose.modePlay = _currentModeChosen;
        gameObject.GetComponent<LevelGoal>().UpdateText();
        SoundBase._instance.PlayOne(SoundBase._instance.Click, 1);
    }

    private void FetchDataFromSheet()
    {
        // Sheet rows are zero-based while levels start at 1, so level 5 reads row 4.
        int levelIndex = ShowPopUpChoose.openLevel - 1;

        switch (_currentModeChosen)
        {
            case 0: // normal
                starToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).normal_gold;
                gemToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).normal_gem;
                moduleToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).normal_module;
                break;
            case 1: // hard
                starToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).hard_gold;
                gemToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).hard_gem;
                moduleToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).hard_module;
                break;
            case 2: // crazy
                starToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).crazy_gold;
                gemToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).crazy_gem;
                moduleToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).crazy_module;
                break;
            // Any value outside 0 to 2 falls back to the normal column set.
            default:
                starToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).normal_gold;
                gemToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).normal_gem;
                moduleToAdd = RewardWhenCompleteMissionSheet.Get(levelIndex).normal_module;
                break;
        }
    }

    private void UpdateUIDifficultyButton()
    {
        for (int i = 0; i < imagesDifficultyLock.Length; i++)
        {
            // Array index i is taken as the difficulty, so the lock images must follow the 0
            // normal, 1 hard, 2 crazy order.
            imagesDifficultyLock[i].enabled = !CheckDifficultyUnlock(i);
        }
    }

    private void UpdateUISelectDifficulty()
    {
        for (int i = 0; i < imagesDifficultySelect.Length; i++)
        {
            imagesDifficultySelect[i].enabled = (i == _currentModeChosen);
        }
    }

    private void UpdateUIChallengeComplete()
    {
        for (int i = 0; i < imagesChallengeDone.Length; i++)
        {
            imagesChallengeDone[i].enabled = CheckChallengeComplete(i);
        }
    }

    private void UpdateUIReward()
    {
        // All three ticks share one test: a star record above zero for this level and difficulty,
        // the same test as the Win challenge.
        int starConfiguration = ClientDataCache.GetLevelStarCountXY(_currentLevel, _currentModeChosen);

        rewardStarTick.enabled = starConfiguration > 0;
        rewardGemTick.enabled = starConfiguration > 0;
        rewardModuleTick.enabled = starConfiguration > 0;

        rewardStarValues.text = starToAdd.ToString();
        rewardGemValues.text = gemToAdd.ToString();
        rewardModuleValues.text = moduleToAdd.ToString();
    }

    private int GetHighestDifficulty()
    {
        // Scans from the top difficulty down, so with normal and hard unlocked it returns 1; it
        // returns 0 when none is unlocked, for example when the level itself is locked.
        for (int i = NUMBER_DIFFICULTY - 1; i >= 0; i--)
        {
            if (CheckDifficultyUnlock(i) == true) return i;
        }
        return 0;
    }

    private bool CheckDifficultyUnlock(int difficulty)
    {
        if(LevelsMap.IsLevelLockedAtMode(_currentLevel, 0) == true) {
            return false; // Mode is the lowest (normal)
        }

        // A higher difficulty opens once this level has a positive star record at the difficulty
        // below it: hard needs a normal record above zero, crazy needs a hard one. Normal passes
        // through the difficulty == 0 test.
        int starDifficultyPreviousLevel = ClientDataCache.GetLevelStarCountXY(_currentLevel, difficulty - 1);

        if (starDifficultyPreviousLevel > 0 || difficulty == 0) 
        {
            return true;
        }
        return false;
    }

    private bool CheckDifficultyComplete()
    {
        int starConfiguration = ClientDataCache.GetLevelStarCountXY(_currentLevel, _currentModeChosen);
        // Only 111 counts as complete; by the digit tests in CheckChallengeComplete that value
        // passes all three challenges.
        if (starConfiguration == 111)
        {
            return true;
        }
        return false;
    }

    private bool CheckChallengeComplete(int challengeIndex)
    {
        int starConfiguration = ClientDataCache.GetLevelStarCountXY(_currentLevel, _currentModeChosen);
        switch (challengeIndex)
        {
            case 0: // Win
                return starConfiguration > 0;
            case 1: // No GoldenHour
                // Challenges read digits of the record: with 110, the Win test passes, 110 % 100 =
                // 10 passes No GoldenHour, and 110 % 10 = 0 fails No HP.
                return (starConfiguration % 100) >= 10;
            case 2: // No HP
                return (starConfiguration % 10) > 0;
            default:
                return false;
        }
    }

    private bool CheckActivePlayButton()
    {
        // All three gates must pass: enough dog tags, the level unlocked at normal, and the chosen
        // difficulty unlocked.
        if (!DogTagHandler.Instance.DogTagAvailableForPlay(DogTagHandler.Instance.DogTagPerPlayCampaign))
        {
            return false;
        }

        if (LevelsMap.IsLevelLockedAtMode(_currentLevel, 0))
        {
            return false; // Mode is the lowest (normal)
        }

        return CheckDifficultyUnlock(_currentModeChosen);
    }

    private void UpdateUIPlayButton()
    {
        bool buttonPlayActive = CheckActivePlayButton();
        buttonPlay.interactable = buttonPlayActive;

        if (_playEffect)
        {
            _playEffect.enabled = !buttonPlayActive;
        }
    }
}
