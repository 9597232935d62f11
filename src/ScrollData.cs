/*
 * Serializable entry for the scroll banner: a sprite plus text that is either a localization term
 * ID or literal content, chosen by useTermLocalize.
 */
using I2.Loc;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ScrollData
{
    [Header("Icon visualizer")]
    [InlineEditor(Sirenix.OdinInspector.InlineEditorModes.SmallPreview, Sirenix.OdinInspector.InlineEditorObjectFieldModes.Boxed, PreviewHeight = 60)]
    public Sprite sprite;

    public bool useTermLocalize;

    [ShowIf("useTermLocalize", true)]
    public string termID;

    [HideIf("useTermLocalize", true)]
    public string content;

    
}
