// Stand-in for DOTween's shortcuts, the DO* methods on transforms, UI widgets and cameras that the game
// calls (moves, scale, rotation, anchors, fill, fade, text, slider value, punch, shake) and DOKill.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => a + (b - a) * t;
        static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b - a) * t;
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;
        static Vector2 Snap(Vector2 v, bool snapping) => snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;

        static Tweener To(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration) =>
            Tweener.To(target, get, set, end, duration, Lerp, (a, b) => a + b, (a, b) => Math.Abs(b - a));
        static Tweener To(UnityEngine.Object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration) =>
            Tweener.To(target, get, set, end, duration, Lerp, (a, b) => a + b, (a, b) => (b - a).magnitude);
        static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            Tweener.To(target, get, set, end, duration, Lerp, (a, b) => a + b, (a, b) => (b - a).magnitude);

        /// <summary>
        /// Takes no snapping argument, unlike DOTween's DOMove, DOLocalMove and their X and Y
        /// forms, which accept one that defaults to false.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, () => target.position, v => target.position = v, endValue, duration);
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration) =>
            To(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) =>
            To(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration);
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);

        /// <summary>To the world euler angles, each axis the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            Tweener.To(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration,
                (a, b, t) => a + Turn(a, b) * t, (a, b) => a + b, (a, b) => Turn(a, b).magnitude);

        static float Turn(float a, float b) { float d = b - a; return d - 360f * (float)Math.Round(d / 360f); }
        static Vector3 Turn(Vector3 a, Vector3 b) => new Vector3(Turn(a.x, b.x), Turn(a.y, b.y), Turn(a.z, b.z));

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            To(target, () => target.anchoredPosition, v => target.anchoredPosition = Snap(v, snapping), endValue, duration);
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            To(target, () => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration);
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            To(target, () => target.anchoredPosition.y, v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration);
        public static Tweener DOAnchorMin(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            To(target, () => target.anchorMin, v => target.anchorMin = Snap(v, snapping), endValue, duration);
        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            To(target, () => target.anchorMax, v => target.anchorMax = Snap(v, snapping), endValue, duration);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            To(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        /// <summary>The colour's alpha only.</summary>
        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            To(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration);
        /// <summary>
        /// Takes no snapping argument, unlike DOTween's Slider.DOValue, which can round the value
        /// to whole numbers.
        /// </summary>
        public static Tweener DOValue(this Slider target, float endValue, float duration) =>
            To(target, () => target.value, v => target.value = v, endValue, duration);

        /// <summary>Typewriter: the new text's characters appear one after another over the duration.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration) =>
            Tweener.To(target, () => target.text, v => target.text = v, endValue ?? "", duration,
                (a, b, t) => b.Substring(0, Math.Min(b.Length, (int)(b.Length * t))));

        /// <summary>Swings the scale by punch and back, vibrato half-swings that die out, the back-swings scaled by elasticity; ends at the start scale.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity) =>
            new Tweener(target, duration, tw =>
            {
                Vector3 start = target.localScale;
                int swings = Math.Max(1, vibrato);
                return t =>
                {
                    float s = (1f - t) * (float)Math.Sin(Math.PI * swings * t);
                    target.localScale = t <= 0f || t >= 1f ? start : start + punch * (s < 0f ? s * Math.Clamp(elasticity, 0f, 1f) : s);
                };
            }).SetEase(Ease.Linear);

        /// <summary>Moves the camera by random offsets up to strength that die out, vibrato of them; ends at the start position.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength, int vibrato) =>
            new Tweener(target, duration, tw =>
            {
                Transform tr = target.transform;
                Vector3 start = tr.localPosition;
                Vector3[] points = ShakePoints(strength, vibrato);
                return t => tr.localPosition = t <= 0f || t >= 1f ? start : start + Sample(points, t);
            }).SetEase(Ease.Linear);

        /// <summary>Turns the camera by random angles up to strength degrees that die out, vibrato of them; ends at the start rotation.</summary>
        public static Tweener DOShakeRotation(this Camera target, float duration, float strength, int vibrato) =>
            new Tweener(target, duration, tw =>
            {
                Transform tr = target.transform;
                Quaternion start = tr.localRotation;
                Vector3[] points = ShakePoints(strength, vibrato);
                return t => tr.localRotation = t <= 0f || t >= 1f ? start : start * Quaternion.Euler(Sample(points, t));
            }).SetEase(Ease.Linear);

        /// <summary>Zero, vibrato random offsets shrinking from strength, zero; evenly spread over the tween.</summary>
        static Vector3[] ShakePoints(float strength, int vibrato)
        {
            int n = Math.Max(1, vibrato);
            var points = new Vector3[n + 2];
            for (int i = 1; i <= n; i++)
            {
                // Directions may point anywhere, and the shrinking is fixed, whereas DOTween's
                // camera shakes take a randomness argument to limit the directions and a fadeOut
                // switch for the shrinking.
                Vector3 d = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
                points[i] = (d == Vector3.zero ? Vector3.up : d) * strength * (1f - (i - 1f) / n);
            }
            return points;
        }

        static Vector3 Sample(Vector3[] points, float t)
        {
            float x = t * (points.Length - 1);
            int i = Math.Min((int)x, points.Length - 2);
            return Lerp(points[i], points[i + 1], x - i);
        }

        /// <summary>Kills the running tweens of this target, completing them first when asked; the count killed.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
