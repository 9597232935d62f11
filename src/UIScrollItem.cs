/*
 * A single slide of the scroll banner: it records its anchored position in Awake, shows a sprite
 * and a text, and moves itself with DOTween tweens. MoveX, MoveY and the four-argument Move take
 * duration and ease explicitly. The two-argument Move instead uses the axis, duration and ease
 * stored by SetUpMovement, so that method must run first. Each tween invokes the given callback
 * when it completes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIScrollItem : MonoBehaviour
{
    private Image _self;
    [HideInInspector]public RectTransform ThisTrans;
    private Vector2 _originPosition;
    public Text title;

    private float _duration;
    private Ease _ease;
    private ScrollType _type;

    private void Awake()
    {
        _self = GetComponent<Image>();
        ThisTrans = GetComponent<RectTransform>();

        // Captured in Awake, before any tween has moved the item, so it stays the resting slot
        // that the manager moves items back into.
        _originPosition = ThisTrans.anchoredPosition;
    }

    public void SetUpMovement(ScrollType type, float duration, Ease ease)
    {
        _type = type;
        _duration = duration;
        _ease = ease;
    }

    public Vector2 GetOriginPosition()
    {
        return _originPosition;
    }

    public void SetPosition(Vector2 position)
    {
        ThisTrans.anchoredPosition = position;
    }

    public void SetVisualize(Sprite sprite)
    {
        _self.sprite = sprite;
    }

    public void SetContent(string content)
    {
        title.text = content;
    }

    public void MoveX(float endX, float duration, Ease ease, Action actionEnd)
    {
        ThisTrans.DOLocalMoveX(endX, duration).SetEase(ease).OnComplete(() => { actionEnd?.Invoke(); });
    }

    public void MoveY(float endY, float duration, Ease ease, Action actionEnd)
    {
        ThisTrans.DOLocalMoveY(endY, duration).SetEase(ease).OnComplete(() => { actionEnd?.Invoke(); });
    }

    public void Move(Vector2 position, float duration, Ease ease, Action actionEnd)
    {
        ThisTrans.DOLocalMove(position, duration).SetEase(ease).OnComplete(() => { actionEnd?.Invoke(); });
    }

    /// <summary>
    /// Picks the axis from the ScrollType stored by SetUpMovement and passes the stored duration
    /// and ease.
    /// </summary>
    public void Move(Vector2 position, Action actionEnd)
    {
        switch (_type)
        {
            case ScrollType.XAxis:
                MoveX(position.x, _duration, _ease, actionEnd);
                break;
            case ScrollType.YAxis:
                MoveY(position.y, _duration, _ease, actionEnd);
                break;
            case ScrollType.PointAxis:
                Move(position, _duration, _ease, actionEnd);
                break;
            // Any other ScrollType value falls back to horizontal movement.
            default:
                MoveX(position.x, _duration, _ease, actionEnd);
                break;
        }
    }
}
