// Stand-in for the immediate-mode GUI: nothing is drawn; a button is pressed when the current event
// is a mouse-up inside it. Engine.Step never calls OnGUI: whoever plays the device sets Event.current
// and calls it.
namespace UnityEngine
{
    public enum EventType { MouseDown, MouseUp }

    public class Event
    {
        static Event() => Engine.Resetting += () => current = null;
        public static Event current { get; set; }
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text) => Event.current != null && Event.current.type == EventType.MouseUp && position.Contains(Event.current.mousePosition);
    }
}
