/*
 * Shows the player's event score over one segment of reward items as a fill bar with a thumb
 * marker. Awake reads the bar width and works out which score range the items in itemOnMe cover,
 * using EventRewardItemConfigSheet. OnEnable then places the fill and the thumb for the current
 * score from EventInit. Start places each milestone marker at its item's threshold. The other
 * public methods pass disable, subscribe, tracking and reset calls on to every item in itemOnMe.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class EventItemProgress : MonoBehaviour
{
    public Image progressBar;
    public RectTransform thumbIcon;
    public int startIndex;

    /// <summary>
    /// _minimum, _maximum and _length hold this segment's inclusive score range. InitProgress
    /// replaces them, so the 100 defaults apply only if it never runs.
    /// </summary>
    private int _minimum;
    private int _maximum = 100;
    private int _length = 100;
    private float _progressBardLength;
    private float _percent;

    public bool isLast;

    public List<RewardEventItem> itemOnMe;
    public List<RectTransform> milestones;

    private void Awake()
    {
        // Thumb and milestone x positions are fractions of this width, so they assume a
        // left-anchored, unscaled bar.
        _progressBardLength = progressBar.GetComponent<RectTransform>().rect.width;
        progressBar.fillAmount = 0;
        InitProgress();
        thumbIcon.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        CheckCurrent();
    }

    private void Start()
    {
        SetMilestone();
    }

    /// <summary>
    /// The segment starts one point past the previous config entry and ends at its own last item.
    /// For example, with startIndex 3, four items, Get(2).point 40 and Get(6).point 100, the range
    /// is 41..100 and the length is 59. When startIndex is 0, the range starts at 0.
    /// </summary>
    private void InitProgress()
    {
        var _end = startIndex + itemOnMe.Count - 1;
        var start = startIndex - 1;
        _minimum = start < 0
            ? 0
            : EventRewardItemConfigSheet.Get(start).point + 1;

        _maximum = EventRewardItemConfigSheet.Get(_end).point;

        _length = _maximum - _minimum;
        // A zero or negative length would make the percentages in CheckCurrent and SetMilestone
        // divide by zero or run backwards.
        if (_length <= 0)
        {
            War.Logger.LogError("Range is invalid");
            enabled = false;
        }
    }

    private void CheckCurrent()
    {
        var current = PersistentSingleton<EventInit>.Instance.CurrentEventItem;
        // Inside the range the fraction is linear. With the range 41..100, a score of 70 gives
        // 29/59, about 0.49 of the bar width.
        if (current >= _minimum && current <= _maximum)
        {
            var offset = current - _minimum;
            _percent = (float) offset / _length;
            thumbIcon.gameObject.SetActive(true);
            MoveThumb();
            return;
        }

        // Past the range, the bar fills completely. Only the segment marked isLast keeps its thumb
        // shown, moved to the right end; every other segment hides its thumb.
        if (_maximum < current)
        {
            if (isLast)
            {
                if (!thumbIcon.gameObject.activeSelf)
                {
                    thumbIcon.gameObject.SetActive(true);
                }
            }
            else
            {
                if (thumbIcon.gameObject.activeSelf)
                {
                    thumbIcon.gameObject.SetActive(false);
                }
            }

            MoveThumb(true);
        }
        else if (current < _minimum)
        {
            if (thumbIcon.gameObject.activeSelf)
            {
                thumbIcon.gameObject.SetActive(false);
            }

            if (progressBar.fillAmount != 0)
            {
                progressBar.fillAmount = 0;
            }
        }
    }

    /// <summary>
    /// With isFull, the thumb moves only when isLast. Otherwise fill and thumb follow the _percent
    /// that CheckCurrent set.
    /// </summary>
    private void MoveThumb(bool isFull = false)
    {
        if (isFull)
        {
            _percent = 1;
            progressBar.fillAmount = _percent;
            if (isLast)
            {
                var pos = thumbIcon.anchoredPosition;
                pos.x = _progressBardLength;
                thumbIcon.anchoredPosition = pos;
            }

            return;
        }

        var thumbPos = thumbIcon.anchoredPosition;
        thumbPos.x = _percent * _progressBardLength;
        thumbIcon.anchoredPosition = thumbPos;
        progressBar.fillAmount = _percent;
    }

    /// <summary>
    /// Each marker sits at its item's threshold inside this segment's range. The value is clamped
    /// to 0..0.99, so a threshold equal to _maximum sits just short of the right end. For example,
    /// 100 in the range 41..100 would give 1 and becomes 0.99. Extra items or markers beyond the
    /// shorter list are left unplaced.
    /// </summary>
    private void SetMilestone()
    {
        var itemsCount = itemOnMe.Count;
        var milestoneCount = milestones.Count;
        if (itemsCount != milestoneCount)
        {
            War.Logger.LogWarning("Milestone and item list is not the same size");
            itemsCount = Mathf.Min(itemsCount, milestoneCount);
        }

        for (var i = 0; i < itemsCount; i++)
        {
            var items = itemOnMe[i].NumberOfItemToAchieve;
            var percent = (float) (items - _minimum) / _length;
            if (percent < 0)
                percent = 0;
            if (percent >= 1)
                percent = .99f;
            var milestone = milestones[i];
            var pos = milestone.anchoredPosition;
            pos.x = percent * _progressBardLength;
            milestone.anchoredPosition = pos;
        }
    }

    public void DisableProgress()
    {
        foreach (var rewardEvent in itemOnMe)
        {
            rewardEvent.DisableRewardItem();
        }
    }

    /// <summary>
    /// Calling AddListener twice subscribes each handler twice, and one ClearAllListener call then
    /// removes only one copy.
    /// </summary>
    public void AddListener()
    {
        var count = itemOnMe.Count;
        for (var i = 0; i < count; i++)
        {
            EventInit.OnCurrentItemChange += itemOnMe[i].TrackingReward;
        }
    }

    public void ClearAllListener()
    {
        var count = itemOnMe.Count;
        for (var i = 0; i < count; i++)
        {
            EventInit.OnCurrentItemChange -= itemOnMe[i].TrackingReward;
        }
    }

    /// <summary>
    /// Returns at the first item whose TrackingRewardReturn is true, so later items are not called
    /// on that pass.
    /// </summary>
    public bool TrackingProgress()
    {
        var count = itemOnMe.Count;
        for (var i = 0; i < count; i++)
        {
            if (itemOnMe[i].TrackingRewardReturn())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Odin's Button attribute lets this be run from the Inspector.
    /// </summary>
    [Button]
    public void ClearAllRewardState()
    {
        foreach (var rewardEvent in itemOnMe)
        {
            rewardEvent.ResetKey();
        }
    }
}
