/*
 * Holds lucky box reward tables as an editor-created asset: two lists of reward entries, each with
 * a percentage, a min and max value and a type, plus icon sprites previewed inline in the
 * inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(menuName = "Data/Lucky Box", fileName = "Box Data")]
public class LuckyBoxData : ScriptableObject
{
    public List<UnstableRewardItem> rewardNormalBox;
    public List<UnstableRewardItem> rewardEpicBox;

    [Header("Icon visualizer")]
    [InlineEditor(InlineEditorModes.SmallPreview, PreviewHeight = 60)]
    public Sprite[] visualIcon;
}

[System.Serializable]
public class UnstableRewardItem
{
    public int percentage;
    public int min;
    public int max;
    public LuckyBoxType type;

    /// <summary>
    /// Sets percentage to 100 when only the range and type are given.
    /// </summary>
    public UnstableRewardItem(int min, int max, LuckyBoxType type)
    {
        percentage = 100;
        this.min = min;
        this.max = max;
        this.type = type;
    }

    public UnstableRewardItem(int percentage, int min, int max, LuckyBoxType type)
    {
        this.percentage = percentage;
        this.min = min;
        this.max = max;
        this.type = type;
    }
}
