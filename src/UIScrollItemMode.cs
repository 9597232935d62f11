/*
 * A scroll slide that shows a milestone progress bar: reward slots paired with milestone labels,
 * and markers placed along the width of itsParent in proportion to each milestone. Awake caches
 * the bar width and the resting anchored position, and it warns when rewards and milestoneTexts
 * are empty or differ in length. SetContent fills the rewards and labels and places the markers.
 * The index methods forward to the ItemModeReward in that slot. Movement works as in UIScrollItem:
 * SetUpMovement stores the axis, duration and ease used by the two-argument Move.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using War;

public class UIScrollItemMode : MonoBehaviour
{
    private Vector2 _originPosition;
    [HideInInspector] public RectTransform ThisTrans;
    public ItemModeReward[] rewards;

    [Header("Milestone Configuration")]
    public RectTransform itsParent;

    public Transform[] milestoneTrans;
    public Text[] milestoneTexts;

    public int MinMilestone { get; private set; }
    public int MaxMilestone { get; private set; }

    private float _uiProgressLength;

    private float _duration;
    private Ease _ease;
    private ScrollType _type;

    private void Awake()
    {
        ThisTrans = GetComponent<RectTransform>();

        // The width is read once here, so SetContent positions markers against the size itsParent
        // had at Awake.
        _uiProgressLength = itsParent.rect.width;
        _originPosition = ThisTrans.anchoredPosition;

        // This only warns and Awake carries on; SetContent runs its own check and returns early.
        if (rewards.Length == 0 || milestoneTexts.Length == 0 || rewards.Length != milestoneTexts.Length)
        {
            War.Logger.LogWarning("Empty texts or not the same length");
        }
    }

    public void SetUpMovement(ScrollType type, float duration, Ease ease)
    {
        _type = type;
        _duration = duration;
        _ease = ease;
    }

    public Vector2 GetOriginPosition()
    {
        return _originPosition;
    }

    public void SetPosition(Vector2 position)
    {
        ThisTrans.anchoredPosition = position;
    }

    /// <summary>
    /// milestones is read in order: the first element becomes MinMilestone and the last becomes
    /// MaxMilestone, while starter is the value at the bar's left end.
    /// </summary>
    public void SetContent(int[] rewardValues, int[] milestones, int starter)
    {
        // All four arrays must be non-empty and of equal length; otherwise nothing changes,
        // including MinMilestone and MaxMilestone.
        if (rewardValues.Length == 0 || milestones.Length == 0 || rewardValues.Length != milestones.Length || rewardValues.Length != rewards.Length || milestones.Length != milestoneTexts.Length)
        {
            War.Logger.LogWarning("Set Content: empty texts or not the same length");
            return;
        }

        MinMilestone = milestones[0];
        MaxMilestone = milestones[milestones.Length - 1];

        float maxRange = MaxMilestone - starter;

        Vector3 tempNewTrans = Vector3.zero;

        for (int i = 0; i < rewardValues.Length; i++)
        {
            rewards[i].SetContent(rewardValues[i]);
            milestoneTexts[i].text = Helper.GetValueMinified (milestones[i], true, 3, true);

            // The last milestone lies at the end of the bar and gets no marker, so milestoneTrans
            // is written only up to Length-2.
            if (i < rewardValues.Length - 1)
            {
                // Example: width 300, starter 0, milestones {100, 200, 400} give maxRange 400, so
                // the markers go to x 75 and 150.
                tempNewTrans.x = _uiProgressLength * ((milestones[i] - starter) / maxRange);
                milestoneTrans[i].localPosition = tempNewTrans;
            }
        }
    }

    /// <summary>
    /// index selects the slot in rewards, in the same order as the values passed to SetContent.
    /// </summary>
    public void SetTriggerRewardAt(int index)
    {
        rewards[index].TriggerReward();
    }

    public bool IsTriggeredAt(int index)
    {
        return rewards[index].IsRewarded;
    }

    public void SetRewarded(int index)
    {
        rewards[index].SetRewarded();
    }


    public void MoveX(float endX, float duration, Ease ease, Action actionEnd)
    {
        ThisTrans.DOLocalMoveX(endX, duration).SetEase(ease).OnComplete(() => { actionEnd?.Invoke();});
    }

    public void MoveY(float endY, float duration, Ease ease, Action actionEnd)
    {
        ThisTrans.DOLocalMoveY(endY, duration).SetEase(ease).OnComplete(() => { actionEnd?.Invoke(); });
    }

    public void Move(Vector2 position, float duration, Ease ease, Action actionEnd)
    {
        ThisTrans.DOLocalMove(position, duration).SetEase(ease).OnComplete(() => { actionEnd?.Invoke(); });
    }

    /// <summary>
    /// Uses the values stored by SetUpMovement; unrecognised types move on X.
    /// </summary>
    public void Move(Vector2 position, Action actionEnd)
    {
        switch (_type)
        {
            case ScrollType.XAxis:
                MoveX(position.x, _duration, _ease, actionEnd);
                break;
            case ScrollType.YAxis:
                MoveY(position.y, _duration, _ease, actionEnd);
                break;
            case ScrollType.PointAxis:
                Move(position, _duration, _ease, actionEnd);
                break;
            default:
                MoveX(position.x, _duration, _ease, actionEnd);
                break;
        }
    }
}
