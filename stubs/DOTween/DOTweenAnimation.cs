// Stand-in for DOTween Pro's DOTweenAnimation component: one tween of its own transform, described by
// its fields, made on Start (or the first DOPlay) and played at once when autoPlay; DOPlay plays it,
// DORewind puts the transform back to the start values and pauses it.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType { None, Move, LocalMove, Scale, Rotate }

        public AnimationType animationType;
        public Vector3 endValueV3;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool isRelative, autoPlay = true, autoKill = true;
        Tween tween;

        void Start()
        {
            if (tween == null) Create();
        }

        void OnDestroy() => tween.Kill();

        public void DOPlay()
        {
            if (tween == null) Create();
            tween.Play();
        }

        public void DORewind()
        {
            if (tween == null || tween.killed) return;
            tween.Rewind();
            tween.playing = false;
        }

        void Create()
        {
            Transform t = transform;
            switch (animationType)
            {
                case AnimationType.Move: tween = t.DOMove(endValueV3, duration); break;
                case AnimationType.LocalMove: tween = t.DOLocalMove(endValueV3, duration); break;
                case AnimationType.Scale: tween = t.DOScale(endValueV3, duration); break;
                case AnimationType.Rotate: tween = t.DORotate(endValueV3, duration); break;
                default: return;
            }
            tween.SetEase(easeType).SetLoops(loops, loopType).SetRelative(isRelative).SetAutoKill(autoKill);
            if (!autoPlay) tween.Pause();
        }
    }
}
