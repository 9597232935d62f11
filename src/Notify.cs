/*
 * A tutorial step that starts hidden, is shown by its manager through TakeAction, and then waits
 * for a left mouse press. When mustBeHitTarget is set, the press is raycast against the UI and
 * counts only if it lands on target or on an object whose name contains "btnClaim". Otherwise any
 * press counts. Hit acts at most once: it hides the info box and calls
 * _mother.DisableObjectNotify. It then either hides the step and calls _mother.NextNotify at once,
 * or, when timeShowResultAfter is positive, disables the EventSystem and advances after that
 * real-time delay. ForceEventOn cancels the pending coroutines and turns input back on for that
 * delayed case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using ZenveZa;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using War;
using Logger = War.Logger;

public class Notify : MonoBehaviour
{
    /// <summary>
    /// The object the press must land on; TakeAction also passes its position to _mother.SetFocus.
    /// </summary>
    public GameObject target;

    public bool mustBeHitTarget = true;

    public bool haveBoxInformation = true;
    [ShowIfAttribute("haveBoxInformation", true)]
    public GameObject boxInformation;
    [ShowIfAttribute("haveBoxInformation", true)]
    public float timeShowBoxInformation = 1f;

    public float timeShowResultAfter = 0f;

    /// <summary>
    /// Assigned from outside; TakeAction and Hit call it without a null check, so it must be set
    /// before either runs.
    /// </summary>
    [HideInInspector] public TutorialManager _mother;

    [SerializeField] private GraphicRaycaster _raycaster;
    private PointerEventData _pointerEventData;
    [SerializeField] private EventSystem _eventSystem;
    /// <summary>
    /// Latch set by Hit; once true, Update ignores presses and Hit returns early, and nothing here
    /// clears it.
    /// </summary>
    private bool hit = false;

    public void Awake()
    {
        // Keeps the step invisible until TakeAction activates it.
        gameObject.SetActive(false);
        if (boxInformation)
        {
            boxInformation.SetActive(false);
        }
    }

    public void Update()
    {
        // GetMouseButtonDown is true only on the frame the primary button goes down, so holding
        // the button fires once.
        if (Input.GetMouseButtonDown(0) && hit == false)
        {
            if (mustBeHitTarget)
            {
                _pointerEventData = new PointerEventData(_eventSystem);

                _pointerEventData.position = Input.mousePosition;

                var results = new List<RaycastResult>();

                _raycaster.Raycast(_pointerEventData, results);

                foreach (var result in results)
                {
                    // Hit runs even if target has no Button or is inactive; with no break in that
                    // case, the loop keeps going and a later "btnClaim" result can still invoke
                    // its button.
                    if (result.gameObject == target)
                    {
                        Logger.Log("Hit");
                        Hit();

                        var btn = target.GetComponent<Button>();
                        if (btn && target.gameObject.activeSelf)
                        {
                            Logger.Log("Hit me");
                            SoundBase._instance.PlayOne(SoundBase._instance.Click);
                            btn.onClick?.Invoke();
                            break;
                        }
                    }

                    // Any raycast object whose name contains "btnClaim" completes the step, even
                    // when it is not target.
                    if (result.gameObject.name.Contains("btnClaim"))
                    {
                        Logger.Log("Hit Claim");
                        Hit();

                        var btn = result.gameObject.GetComponent<Button>();
                        if (btn && result.gameObject.activeSelf)
                        {
                            Logger.Log("Claim active");
                            SoundBase._instance.PlayOne(SoundBase._instance.Click);
                            btn.onClick?.Invoke();
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without mustBeHitTarget, a press anywhere on screen completes the step.
                Logger.Log("Hit not target");
                Hit();
            }
        }
    }

    private void Hit()
    {
        if (hit == true)
        {
            return;
        }

        hit = true;
        if (haveBoxInformation)
        {
            if (boxInformation)
            {
                if (boxInformation.activeSelf)
                {
                    // Cancels a running ShowBoxRoutine so it cannot toggle the box after it is
                    // hidden here.
                    StopAllCoroutines();
                    boxInformation.SetActive(false);
                }
            }
        }

        _mother.DisableObjectNotify();
        // Example: 1.5 keeps the step visible for 1.5 real seconds, then advances; 0 hides it and
        // advances on this frame.
        if (timeShowResultAfter > 0)
        {
            StartCoroutine(SeeResultNotify());
            // Blocks all UI input during the wait; SeeResultNotify or ForceEventOn turn it back
            // on.
            _eventSystem.enabled = false;
        }
        else
        {
            gameObject.SetActive(false);
            _mother.NextNotify();
        }
    }

    public void TakeAction()
    {
        gameObject.SetActive(true);

        if (!haveBoxInformation)
        {
            _mother.SetFocus(target.transform.position);
        }
        else
        {
            // The info box appears only when SetFocus invokes this callback.
            _mother.SetFocus(target.transform.position, () => { StartCoroutine(ShowBoxRoutine()); });
        }
    }

    public void ForceEventOn()
    {
        // Also cancels SeeResultNotify, so NextNotify is not reached through it after this call.
        StopAllCoroutines();
        
        if (timeShowResultAfter > 0 && _eventSystem)
        {
            _eventSystem.enabled = true;
        }
    }

    private IEnumerator ShowBoxRoutine()
    {
        boxInformation.SetActive(true);
        // Realtime wait ignores Time.timeScale, so the box still closes while the game is paused.
        yield return new WaitForSecondsRealtime(timeShowBoxInformation);
        boxInformation.SetActive(false);
    }

    private IEnumerator SeeResultNotify()
    {
        yield return new WaitForSecondsRealtime(timeShowResultAfter);

        _eventSystem.enabled = true;
        gameObject.SetActive(false);
        _mother.NextNotify();
    }
}
