/*
 * Shows one achievement row and lets the player claim its reward. SetupFirstTime must run before
 * any claim, because it binds data from AchievementHandler by typeA's integer value. It then sets
 * the localized title and calls ChangeUIAchievement. ChangeUIAchievement redraws the progress, the
 * completion state and the reward icon from the handler. A button click goes through ClaimReward,
 * which asks the handler to claim, redraws, and can play a gem-flight animation pulled from
 * PoolSpawnMoney.
 */
using DG.Tweening;
using Elite;
using Elite.Data;
using I2.Loc;
using MEC;
using Sirenix.OdinInspector;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

public class AchievementBar : MonoBehaviour
{
    public Image IconReward;
    public Image IconA;
    public Text txtNameA;
    public Image imgProcessA;
    public Text processA;
    public Text txtValueRewardA;
    public Button btnGetReward;
    public AchievementType typeA;

    /// <summary>
    /// True while the current count has reached the required count; set on every redraw.
    /// </summary>
    [ReadOnly]
    public bool onTop;
    public AchievementImp data;
    /// <summary>
    /// Click gate: when false, further claims are ignored until the delayed callback in ClaimReward
    /// sets it back.
    /// </summary>
    private bool delayClaimAchievement = true;

    /// <summary>
    /// When set, a successful claim also spawns a gem-flight animation under this row.
    /// </summary>
    public bool isSpawnUI = false;
    public Transform parrentGemSpawnUI;
    public Transform gemSpawnUIObj;
    public RectTransform rectCloneSpawnUI;

    private void Awake()
    {
        // Spawned gem animations are parented to this row.
        parrentGemSpawnUI = transform;
        btnGetReward.onClick.AddListener(() =>
        {
            ClaimReward();
            SoundBase.instance.PlayOne(SoundBase.instance.Click, 1f);
        });
    }

    public void SetupFirstTime()
    {
        // Indexes the handler's list by the enum value, so typeA must map to a valid slot.
        data = PersistentSingleton<AchievementHandler>.Instance.achievements[(int)typeA];

        switch (typeA)
        {
            case AchievementType.Power:
                txtNameA.text = ScriptLocalization.achievement_mission_1;
                break;
            case AchievementType.TrialHighScore:
                txtNameA.text = ScriptLocalization.achievement_mission_2;
                break;
            case AchievementType.UpgradeMastery:
                txtNameA.text = ScriptLocalization.achievement_mission_3;
                break;
            case AchievementType.FieldWave:
                txtNameA.text = ScriptLocalization.achievement_mission_4;
                break;
            case AchievementType.StageProgress:
                txtNameA.text = ScriptLocalization.achievement_mission_5;
                break;
            case AchievementType.Boss_Tower:
                txtNameA.text = ScriptLocalization.achievement_mission_6;
                break;
        }

        // Draws the row once the title is set.
        ChangeUIAchievement();
    }

    /// <summary>
    /// Re-reads the count and target each call, so it reflects any change the handler made before
    /// it.
    /// </summary>
    private void ChangeUIAchievement()
    {
        int currentCount = data.numberCurrentOfAchievement;
        int requiredCount = PersistentSingleton<AchievementHandler>.Instance.GetNumberOfMission(typeA);
        if (currentCount >= requiredCount)
        {
            onTop = true;
            btnGetReward.gameObject.SetActive(true);
            IconA.sprite = AchievementManager.instance.iconAComplete;
        }
        else
        {
            onTop = false;
            btnGetReward.gameObject.SetActive(false);
            IconA.sprite = AchievementManager.instance.iconAUnComplete;
        }

        processA.text = currentCount + "/" + requiredCount;
        // A zero duration applies the fill at once; for example 3 of 10 gives "3/10" and a fill of
        // 0.3.
        imgProcessA.DOFillAmount(Mathf.Clamp01((float)currentCount / (float)requiredCount), 0f);

        // A negative rewardStar marks a gem reward; zero or more shows the star icon.
        if (PersistentSingleton<AchievementHandler>.Instance.achievements[(int)typeA].rewardStar < 0)
        {
            IconReward.sprite = AchievementManager.instance.iconGem;
            IconReward.SetNativeSize();
        }
        else
        {
            IconReward.sprite = AchievementManager.instance.iconStar;
            IconReward.SetNativeSize();
        }

        txtValueRewardA.text = PersistentSingleton<AchievementHandler>.Instance.GetNumberOfReward(typeA).ToString();
    }

    /// <summary>
    /// Ignores clicks that arrive within 0.17 seconds of an accepted one.
    /// </summary>
    void ClaimReward()
    {
        if (delayClaimAchievement)
        {
            delayClaimAchievement = false;
            PersistentSingleton<AchievementHandler>.Instance.ClaimAchivement(typeA);
            // Redraws after the handler has updated its count, so the button and progress show the
            // post-claim state.
            ChangeUIAchievement();

            if (isSpawnUI)
            {
                //gem Spawn
                Transform gemPos = PoolSpawnMoney.Instance.SpawnUI(gemSpawnUIObj, parrentGemSpawnUI, rectCloneSpawnUI);
                gemPos.GetComponent<AnimMoneyUICtrl>().RunAnim();
            }

            Timing.CallDelayed(.17f, () =>
            {
                delayClaimAchievement = true;
            });
        }
    }

    [Button]
    private void Cheat()
    {
        PersistentSingleton<AchievementHandler>.Instance.PlusAchievement(typeA, 50);
        ChangeUIAchievement();
    }
}
