/*
 * Moves the player object toward the pointer each frame while the primary mouse button or a touch
 * is held, in one of two modes chosen by the control-type setting. Touch mode chases a point
 * offset from the pointer. Relative mode shifts the object by the pointer's frame-to-frame
 * movement, scaled by sensitivity and clamped to camera-derived bounds. Start reads those bounds,
 * the speed, the control type and the sensitivity, and subscribes to setting changes; OnDestroy
 * removes those subscriptions. AutoMove tweens the object to a point with LockMove held on, then
 * restores the earlier lock value.
 */
using DG.Tweening;
using Elite.Data;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using ZenveZa;
using ZenveZa.QuickAccess;
using UnityEngine;
using War;

public class PlayerController : APlayerMove
{
    private bool _lockMove;

    public override bool LockMove
    {
        get => _lockMove;

        set
        {
            // Writes are dropped during an auto move. AutoMove sets the lock before raising
            // onAutoMove, and its completion clears the flag before restoring, so its own writes
            // still get through.
            if (onAutoMove)
            {
                return;
            }

            _lockMove = value;
        }
    }

    public float relativeScale = 1f;
    public bool IsInRelativeMode()
    {
        return moveMode == MoveMode.Relative;
    }

    private float step;
    private Vector3 lastMousePos;

    [HideIf("IsInRelativeMode", true)]
    public Vector2 offsetTouch = Vector2.down;

    private float playerTransformZ;
    private Vector3 bottomLeft;
    private Vector3 topRight;
    private bool overUI;
    private Vector3 mousePos;

    private bool onAutoMove;

    private bool lockMoveSaveValue;

    public bool lerpMove = true;
    private void Start()
    {
        playerTransformZ = transform.position.z;
        // Bounds are computed once from the main camera: bottom-left is raised 0.6 units and
        // top-right lowered 0.3 units in y. Only RelativeMove clamps to them.
        this.bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, Camera.main.nearClipPlane)) + (Vector3)new Vector2(0.0f, 0.6f);
        this.topRight = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, Camera.main.nearClipPlane)) - (Vector3)new Vector2(0.0f, 0.3f);
        if (this.speed <= 0.0f)
            this.speed = 10f;
        speed = 200;
        BeginTypeMove();
        SettingHandler.ControlTypeChanged += TypeMove;
        OnSensitiveChanged(SettingHandler.Instance.GetSensivity());
        SettingHandler.SensivityChanged += OnSensitiveChanged;
    }

    private void OnSensitiveChanged(int sensitivity)
    {
        // Sensitivity 0 gives a scale of 1, and sensitivity 4 gives 2.
        relativeScale = (sensitivity * 0.25f + 1f);
    }

    private void OnDestroy()
    {
        SettingHandler.ControlTypeChanged -= TypeMove;
        SettingHandler.SensivityChanged -= OnSensitiveChanged;
    }

    private void Update()
    {
        if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0))
        {
            // The first touch takes precedence over the mouse. Its z is replaced with the player's
            // z so the target lies in the player's plane.
            mousePos = Input.touchCount > 0 ? Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position) : Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = this.playerTransformZ;
            // step is the distance allowed this frame, and both move modes use it.
            this.step = this.speed * Time.deltaTime;
            if (LockMove)
            {
                // Tracking the pointer while locked means relative movement resumes from the
                // current pointer position rather than jumping by the distance moved during the
                // lock.
                lastMousePos = mousePos;
                
                return;
            }

            if (moveMode == MoveMode.Touch)
            {
                TouchMove();
            }
            else
            {
                RelativeMove();
            }
        }
    }

    private void TouchMove()
    {
        // The target sits offsetTouch away from the pointer, one unit below it by default.
        mousePos += (Vector3)offsetTouch;

        // overUI latches on press: a press that starts over UI blocks movement until a release
        // over UI or a new press off UI.
        if (Fu.IsPointerOverUIObject())
        {
            if (Input.GetMouseButtonDown(0))
            {
                overUI = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                overUI = false;
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            overUI = false;
        }

        if (overUI == false)
        {
            if (lerpMove)
            {
                // The lerp factor is 0.5*step while 0.4*step is below 1, otherwise 1. For example,
                // step 1 moves half the way; Vector3.Lerp clamps any factor above 1.
                transform.position = Vector3.Lerp(transform.position, mousePos, 0.4f * step < 1f ? 0.5f * step : 1f);
            }
            else
            {
                // MoveTowards moves at most step units and never overshoots mousePos.
                transform.position = Vector3.MoveTowards(transform.position, mousePos, step);
            }
        }
    }

    private void RelativeMove()
    {
        // On the first frame of a mouse press or touch, only lastMousePos is anchored. This keeps
        // the first delta from being measured against a stale position.
        if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                lastMousePos = mousePos;
                return;
            }
        }
        else if (Input.touchCount == 1)
        {
            var touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                lastMousePos = mousePos;
                return;
            }
        }
        // delta is how far the pointer moved since the previous frame.
        var delta = (mousePos - lastMousePos);

        Vector3 destination;
        if (lerpMove)
        {
            // For example, with delta 0.2, step 1 and relativeScale 2, the move is 0.2*0.5*2 = 0.2
            // units.
            destination = transform.position + delta *
                       (0.4f * this.step < 1f ? 0.5f * this.step : 1f) * relativeScale;
            
        }
        else
        {
            // Here the scaled delta is the target, but the travel per frame is capped at step.
            destination = Vector3.MoveTowards(transform.position,
                transform.position + delta * relativeScale, step);
        }
        lastMousePos = mousePos;

        // The clamp only touches x and y, so z stays at its current value.
        destination.x = Mathf.Clamp(destination.x, bottomLeft.x, topRight.x);
        destination.y = Mathf.Clamp(destination.y, bottomLeft.y, topRight.y);
        
        transform.position = destination;
    }

    public override Tweener AutoMove(Vector2 destination, float t = 1, TweenCallback onComplete = null)
    {
        // The lock value is saved only when no auto move is running. Overlapping calls then
        // restore the original value instead of the forced true.
        if (!onAutoMove)
            lockMoveSaveValue = LockMove;
        LockMove = true;
        onAutoMove = true;
        var newPos = new Vector3(destination.x, destination.y, transform.position.z);
        
        // The restore runs after any callback the caller passed, because it is appended to that
        // delegate.
        onComplete += () =>
        {
            onAutoMove = false;
            LockMove = lockMoveSaveValue;
        };
        // The tween lasts t seconds, and z is kept from the current position.
        return this.transform.DOMove(newPos, t).OnComplete(onComplete);
    }

    public void TransformTo(Vector2 position)
    {
        this.transform.position = new Vector3(position.x, position.y, this.transform.position.z);
    }

    /// <summary>
    /// Control types other than Legacy and Relative leave moveMode unchanged.
    /// </summary>
    public void TypeMove(ControlType type)
    {
        if (type == ControlType.Legacy)
        {
            moveMode = MoveMode.Touch;
        }
        else if (type == ControlType.Relative)
        {
            moveMode = MoveMode.Relative;
        }
    }

    /// <summary>
    /// Applies the same mapping as TypeMove to the stored setting at startup.
    /// </summary>
    public void BeginTypeMove()
    {
        var type = SettingHandler.Instance.GetControlType();
        if (type == ControlType.Legacy)
        {
            moveMode = MoveMode.Touch;
        }
        else if (type == ControlType.Relative)
        {
            moveMode = MoveMode.Relative;
        }
    }
}
