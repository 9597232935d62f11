// Stand-in for the device input and the event system: whoever plays the device (the host or a test)
// sets the mouse, the touches and whether the pointer is over UI through Engine; Input reports them,
// a press or release as Down or Up in the frame after the change.
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool held, heldNext, down, up;
        static Vector3 positionNext;
        static Touch[] touches = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touches.Length;

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static Touch GetTouch(int index) => touches[index];

        internal static void SetMouse(bool pressed, Vector2 screenPosition)
        {
            heldNext = pressed;
            positionNext = screenPosition;
        }

        internal static void SetTouches(Touch[] current) => touches = current;

        internal static void NextFrame()
        {
            down = heldNext && !held;
            up = held && !heldNext;
            held = heldNext;
            mousePosition = positionNext;
        }

        internal static void Reset()
        {
            held = heldNext = down = up = false;
            positionNext = mousePosition = Vector3.zero;
            touches = new Touch[0];
            Engine.pointerOverUI = false;
        }
    }

    public static partial class Engine
    {
        internal static bool pointerOverUI;

        /// <summary>Button 0 held or not at a screen position (pixels), as Input reports from the next frame.</summary>
        public static void SetMouse(bool held, Vector2 screenPosition) => Input.SetMouse(held, screenPosition);

        /// <summary>The touches on the screen, as given, until set again.</summary>
        public static void SetTouches(params Touch[] touches) => Input.SetTouches(touches);

        /// <summary>Whether the pointer is over UI, as the event system reports.</summary>
        public static void SetPointerOverUI(bool over) => pointerOverUI = over;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : Behaviour
    {
        /// <summary>The active event system of the scene, if any.</summary>
        public static EventSystem current => FindObjectsOfType<EventSystem>().FirstOrDefault();
        public bool IsPointerOverGameObject() => Engine.pointerOverUI;
        public GameObject currentSelectedGameObject { get; set; }
    }
}
