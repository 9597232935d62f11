// Stand-in for UnityEngine.UI: the widgets hold their values and raise their events; nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        /// <summary>
        /// This does nothing here, while Unity's Image resizes its RectTransform to the sprite's
        /// native pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool current;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>A change raises onValueChanged.</summary>
        public bool isOn
        {
            get => current;
            set
            {
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float current;
        /// <summary>
        /// Changing minValue or maxValue does not re-clamp value here. Unity's Slider re-clamps the
        /// value when either bound changes, which can raise onValueChanged.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get => current;
            set
            {
                float clamped = Math.Clamp(value, minValue, maxValue);
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
    }

    /// <summary>Nothing is laid out here.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight { get; set; }
    }

    /// <summary>Hits the active Graphics under it whose rect (position ± sizeDelta / 2, in screen pixels) holds the point, the last drawn first.</summary>
    public class GraphicRaycaster : Behaviour
    {
        public void Raycast(EventSystems.PointerEventData eventData, System.Collections.Generic.List<EventSystems.RaycastResult> resultAppendList)
        {
            Vector2 point = eventData.position;
            foreach (Graphic graphic in System.Linq.Enumerable.Reverse(GetComponentsInChildren<Graphic>()))
            {
                var rect = (RectTransform)graphic.transform;
                Vector2 half = rect.sizeDelta * 0.5f, center = rect.position;
                // raycastTarget is not read, so a Graphic with it turned off is still hit. Unity's
                // GraphicRaycaster skips such graphics.
                if (Math.Abs(point.x - center.x) <= half.x && Math.Abs(point.y - center.y) <= half.y)
                    resultAppendList.Add(new EventSystems.RaycastResult { gameObject = graphic.gameObject });
            }
        }
    }
}
