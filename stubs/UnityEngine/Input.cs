// Stand-in for the device input and the event system: nothing is drawn, so the pointer is over no UI.
using System.Linq;

namespace UnityEngine
{
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>The active event system of the scene, if any.</summary>
        public static EventSystem current => FindObjectsOfType<EventSystem>().FirstOrDefault();
        public bool IsPointerOverGameObject() => false;
    }
}
