// Stand-in for Odin Inspector's attributes: editor-only markings, no-ops here.
using System;

namespace Sirenix.OdinInspector
{
    public sealed class ButtonAttribute : Attribute { }
    public sealed class ShowIfAttribute : Attribute { public ShowIfAttribute(string condition, object optionalValue = null) { } }
    public sealed class HideIfAttribute : Attribute { public HideIfAttribute(string condition, object optionalValue = null) { } }
    public sealed class PropertyTooltipAttribute : Attribute { public PropertyTooltipAttribute(string tooltip) { } }
    public sealed class ListDrawerSettingsAttribute : Attribute { public bool HideAddButton { get; set; } public bool HideRemoveButton { get; set; } }
}
