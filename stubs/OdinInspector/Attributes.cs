// Stand-in for Odin Inspector's attributes: editor-only markings, no-ops here.
using System;

namespace Sirenix.OdinInspector
{
    public sealed class ButtonAttribute : Attribute { }
}
