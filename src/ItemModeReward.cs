/*
 * Reward data and one claimable reward cell for a scroll UI. ItemModeData is an asset holding
 * RewardAndMilestone entries, and each entry pairs a starter value with reward and milestone
 * arrays. An ItemModeReward cell shows a value from SetContent. TriggerReward grants that value
 * once through GameUnit according to its type, plays a pooled money animation and shows the tick.
 * SetRewarded shows the claimed state without granting anything.
 */
using Elite.Data;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[CreateAssetMenu(fileName = "ItemRewardMode", menuName = "UIScroll/Data Reward Mode", order = 1)]
public class ItemModeData : ScriptableObject {
    public RewardAndMilestone[]         allData;
}

[System.Serializable]
public class RewardAndMilestone {
    public int                          starter;
    public int[]                        rewards;
    public int[]                        milestones;

    /// <summary>
    /// Returns the last milestone, or -1 when there are none; for example {10, 20, 50} gives 50.
    /// </summary>
    public int Max() {
        if(milestones.Length == 0) {
            return -1;
        }
        return milestones[milestones.Length - 1];
    }
}



public class ItemModeReward : MonoBehaviour {
    public ExtendConstKey.RewardType type;
    [SerializeField] private Text           _text;
    [SerializeField] private GameObject     _tick;

    [Header("Anim UI")]
    public Transform                        animTrans;
    public RectTransform                    dirSpawner;
    private int                             _value;
    private bool                            _rewarded = false;
    public bool IsRewarded => _rewarded;
    /// <summary>
    /// Clears the claimed flag, so a cell reused with new content can be granted again.
    /// </summary>
    public void SetContent(int value) {
        _rewarded = false;
        _value = value;
        _text.text = value.ToString();
        _tick.SetActive(false);
    }

    public void TriggerReward() {
        // Until SetContent runs again, a second call grants nothing and plays no animation.
        if(_rewarded) {
            return;
        }
        // A type not listed here adds nothing, but the cell still animates and is marked claimed.
        switch(type) {
            case ExtendConstKey.RewardType.Stars:
                GameUnit.Instance.AddStar(_value);
            break;

            case ExtendConstKey.RewardType.Gems:
                GameUnit.Instance.AddGem(_value);
            break;

            case ExtendConstKey.RewardType.NormalBox:
                GameUnit.Instance.AddNormalBox(_value);
            break;

            case ExtendConstKey.RewardType.EpicBox:
                GameUnit.Instance.AddEpicBox(_value);
            break;

            case ExtendConstKey.RewardType.SpinTicket:
                GameUnit.Instance.AddSpinTicket(_value);
            break;

            case ExtendConstKey.RewardType.Modules:
                GameUnit.Instance.AddModule(_value);
            break;
        }

        var trans = PoolSpawnMoney.Instance.SpawnUI(animTrans, transform, dirSpawner);
        trans.GetComponent<AnimMoneyUICtrl>().RunDifferAnim();

        _rewarded = true;
        _tick.SetActive(true);
    }

    /// <summary>
    /// Marks the cell claimed with no grant and no animation.
    /// </summary>
    public void SetRewarded() {
        _rewarded = true;
        _tick.SetActive(true);
    }


    [Sirenix.OdinInspector.Button()]
    public void TestAnim() {
        var trans = PoolSpawnMoney.Instance.SpawnUI(animTrans, transform, dirSpawner);
        trans.GetComponent<AnimMoneyUICtrl>().RunDifferAnim();
    }
}
