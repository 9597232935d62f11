/*
 * Shows one daily quest row: its name, a description with the target filled in, the progress bar
 * and a claim button. The row's data comes from DailyQuestHandler, indexed by typeQuest, and is
 * fetched the first time any method needs it. SetValueProgressQuest picks one of three states: in
 * progress, done but unclaimed, or done and claimed. ClaimRewardQuest updates the handler's
 * counters, asks QuestManager to redraw the milestone strip, marks the row complete and starts a
 * gem-flight animation. ResetQuest clears the row's progress when QuestManager starts a new day.
 */
using DG.Tweening;
using Elite;
using Elite.Data;
using I2.Loc;
using Sirenix.OdinInspector;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

public class BarQuest : MonoBehaviour
{
    public Image iconQuest;
    public Text txtName;
    public Text txtDescription;
    public Image imgValueProgress;
    public Text txtValueProgress;
    public Text txtValueClaim;
    public Button btnClaim;
    /// <summary>
    /// The row itself becomes the parent of spawned gem animations.
    /// </summary>
    private Transform parrentGemSpawnUI;
    public Transform gemSpawnUIObj;
    public RectTransform rectCloneSpawnUI;
    public DailyQuestType typeQuest;
    public DailyQuestImp data;

    private void Awake()
    {
        parrentGemSpawnUI = transform;

        // Data can be assigned before Awake; otherwise it is looked up from the handler by quest
        // type.
        if (data == null)
        {
            data = PersistentSingleton<DailyQuestHandler>.Instance.dailyQuestImps[(int)typeQuest];
        }
    }

    private void OnEnable()
    {
        // Texts are refreshed every time the row is shown, so a new target is picked up.
        GetInfoQuest();
    }

    public void SetupBarQuest()
    {
        iconQuest.SetNativeSize();
        SetValueProgressQuest();
    }

    public void SetValueProgressQuest()
    {
        // The lazy lookup is repeated here because this method can run before Awake on an inactive
        // row.
        if (data == null)
        {
            data = PersistentSingleton<DailyQuestHandler>.Instance.dailyQuestImps[(int)typeQuest];
        }

        int userProcess = data.process;
        int maxProcess = data.target;
        // For example, process 2 and target 4 give a ratio of 0.5, a half-filled bar, the text
        // "2/4" and a hidden claim button.
        float progressRatio = (float)userProcess / (float)maxProcess;
        imgValueProgress.fillAmount = Mathf.Clamp01(progressRatio);
        txtValueProgress.text = userProcess + "/" + maxProcess;
        imgValueProgress.sprite = QuestManager.instance.sprProgress;
        txtValueProgress.color = QuestManager.instance.colorTxtStateOneProgress;

        // A ratio of 1 or more splits on isClaim: already claimed shows the complete style, while
        // unclaimed shows the claim button.
        if (progressRatio >= 1f)
        {
            if (data.isClaim)
            {
                btnClaim.gameObject.SetActive(false);
                txtValueProgress.text = "Complete";
                txtValueProgress.color = QuestManager.instance.colorTxtStateTwoProgress;
                imgValueProgress.sprite = QuestManager.instance.sprProgressComplete;
            }
            else
            {
                btnClaim.gameObject.SetActive(true);
            }
        }
        else
        {
            btnClaim.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A quest that is not open never counts as completed, whatever its progress.
    /// </summary>
    public bool IsCompleted()
    {
        if (data == null)
        {
            data = PersistentSingleton<DailyQuestHandler>.Instance.dailyQuestImps[(int)typeQuest];
        }

        if (!data.isOpen) return false;

        int userProcess = data.process;
        int maxProcess = data.target;
        return userProcess >= maxProcess;
    }

    public void ClaimRewardQuest()
    {
        // The handler's completed count is raised first, because SetupProgressQuest below reads it
        // to light the milestone icons and grant rewards at 3 and 5.
        int numberOfMissionComplete = PersistentSingleton<DailyQuestHandler>.Instance.NumberOfMissionComplete;
        numberOfMissionComplete++;
        PersistentSingleton<DailyQuestHandler>.Instance.ChangeNumberOfMissionComplete(numberOfMissionComplete);

        // The complete style is applied directly after the claim rather than through
        // SetValueProgressQuest.
        PersistentSingleton<DailyQuestHandler>.Instance.ClaimQuest(typeQuest);
        btnClaim.gameObject.SetActive(false);
        QuestManager.instance.SetupProgressQuest();
        txtValueProgress.text = "Complete";
        txtValueProgress.color = QuestManager.instance.colorTxtStateTwoProgress;
        imgValueProgress.sprite = QuestManager.instance.sprProgressComplete;

        //gem Spawn
        Transform gemPos = PoolSpawnMoney.Instance.SpawnUI(gemSpawnUIObj, parrentGemSpawnUI, rectCloneSpawnUI);
        gemPos.GetComponent<AnimMoneyUICtrl>().RunAnim();

        SoundBase.instance.PlayOne(SoundBase.instance.Click, 1f);
    }

    private void GetInfoQuest()
    {
        if (data == null)
        {
            data = PersistentSingleton<DailyQuestHandler>.Instance.dailyQuestImps[(int)typeQuest];
        }

        switch (typeQuest)
        {
            case DailyQuestType.SkyEvent:
                txtName.text = ScriptLocalization.quest_name_2;
                // The localized description takes the target as format argument {0}.
                txtDescription.text = string.Format(ScriptLocalization.quest_desname_2, data.target);
                break;
            case DailyQuestType.MiniBossStage:
                txtName.text = ScriptLocalization.quest_name_3;
                txtDescription.text = string.Format(ScriptLocalization.quest_desname_3, data.target);
                break;
            case DailyQuestType.ExpPotion:
                txtName.text = ScriptLocalization.quest_name_4;
                txtDescription.text = string.Format(ScriptLocalization.quest_desname_4, data.target);
                break;
            case DailyQuestType.GoldField:
                txtName.text = ScriptLocalization.quest_name_5;
                txtDescription.text = string.Format(ScriptLocalization.quest_desname_5, data.target);
                break;
            case DailyQuestType.BossStage44:
                txtName.text = ScriptLocalization.quest_name_6;
                txtDescription.text = string.Format(ScriptLocalization.quest_desname_6, data.target);
                break;
            case DailyQuestType.WeekendEvent:
                txtName.text = ScriptLocalization.quest_name_7;
                txtDescription.text = string.Format(ScriptLocalization.quest_desname_7, data.target);
                break;
            case DailyQuestType.BoostEvent:
                txtName.text = ScriptLocalization.quest_name_8;
                txtDescription.text = string.Format(ScriptLocalization.quest_desname_8, data.target);
                break;
            // Quest types not listed keep whatever name and description text the row already had.
            default:
                break;
        }

        // The reward amount is shown for every type, including unlisted ones.
        txtValueClaim.text = PersistentSingleton<DailyQuestHandler>.Instance.GetRewardDailyQuest(typeQuest).ToString();
    }

    /// <summary>
    /// Only redraws progress. Unity also calls a method named Reset when the component is reset in
    /// the editor.
    /// </summary>
    public void Reset()
    {
        SetValueProgressQuest();
    }

    public void ResetQuest()
    {
        // Clears claim, open and progress on the bound data, then redraws, which leaves the row in
        // the in-progress state at 0.
        data.isClaim = false;
        data.isOpen = false;
        data.process = 0;
        SetValueProgressQuest();
    }

    [Button]
    private void CheatProgress()
    {
        PersistentSingleton<DailyQuestHandler>.Instance.PlusQuest(data.target, typeQuest);
        SetValueProgressQuest();
    }
}
