// Stand-in for Odin Inspector's attributes: editor-only markings, no-ops here.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Odin draws an inspector button that calls the marked method, while this one drops its size
    /// argument.
    /// </summary>
    public sealed class ButtonAttribute : Attribute { public ButtonAttribute() { } public ButtonAttribute(ButtonSizes size) { } }
    public enum ButtonSizes { Small, Medium, Large }
    public sealed class DisplayAsStringAttribute : Attribute { }
    public sealed class ShowInInspectorAttribute : Attribute { }
    public sealed class ValueDropdownAttribute : Attribute { public ValueDropdownAttribute(string memberName) { } }
    public sealed class GUIColorAttribute : Attribute { public GUIColorAttribute(float r, float g, float b, float a = 1f) { } }

    /// <summary>A MonoBehaviour whose inspector Odin serializes; here a plain MonoBehaviour.</summary>
    public class SerializedMonoBehaviour : UnityEngine.MonoBehaviour { }
    /// <summary>
    /// Odin's ShowIf keeps its condition and value and hides the member when the condition fails,
    /// while this one stores neither.
    /// </summary>
    public sealed class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, object optionalValue = null) { }
        public ShowIfAttribute(string condition, object optionalValue, bool animate) { }
    }
    public sealed class ReadOnlyAttribute : Attribute { }
    public enum InlineEditorModes { GUIOnly, GUIAndHeader, GUIAndPreview, SmallPreview, LargePreview, FullEditor }
    public enum InlineEditorObjectFieldModes { Boxed, Foldout, Hidden, CompletelyHidden }
    public sealed class InlineEditorAttribute : Attribute
    {
        public InlineEditorAttribute(InlineEditorModes inlineEditorMode, InlineEditorObjectFieldModes objectFieldMode = InlineEditorObjectFieldModes.Boxed) { }
        public float PreviewHeight { get; set; }
    }
    public sealed class HideIfAttribute : Attribute { public HideIfAttribute(string condition, object optionalValue = null) { } }
    public sealed class PropertyTooltipAttribute : Attribute { public PropertyTooltipAttribute(string tooltip) { } }
    public sealed class TabGroupAttribute : Attribute { public TabGroupAttribute(string tab) { } }
    public sealed class BoxGroupAttribute : Attribute { public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false) { } }
    public sealed class ToggleGroupAttribute : Attribute { public ToggleGroupAttribute(string toggleMemberName, string groupTitle = null) { } }
    public enum InfoMessageType { None, Info, Warning, Error }
    public sealed class InfoBoxAttribute : Attribute { public InfoBoxAttribute(string message, InfoMessageType infoMessageType = InfoMessageType.Info) { } }
    public sealed class MinMaxSliderAttribute : Attribute { public MinMaxSliderAttribute(float minValue, float maxValue, bool showFields = false) { } }
    public sealed class LabelTextAttribute : Attribute { public LabelTextAttribute(string text) { } }
    public sealed class ListDrawerSettingsAttribute : Attribute { public bool HideAddButton { get; set; } public bool HideRemoveButton { get; set; } }
}
