using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Runs a one-time tutorial as a queue of Notify steps. Start turns the object off when the client
/// cache says the tutorial is not due; otherwise it sets itself as each note's owner and subscribes
/// to two actions. Invoking canTakeActionNotify locks escape and starts the queue, and every
/// NextNotify call activates the next step. After the last step the object turns off, that step's
/// event is forced on and escape is restored. SetFocus places the blur highlight and objectNotify
/// on a target and shrinks the blur into place before calling back.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;
    public GameObject blurFocus;
    public float durationTweening = 0.5f;
    public Ease scaleEaseType = Ease.OutExpo;
    private Vector3 originScale;
    public GameObject objectNotify;

    public static bool TutorialAvailable;
    
    public static bool OnMainScreen = true;
    public static bool OnFirstX;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance == this)
        {
            DestroyImmediate(Instance);
            Instance = this;
        }
    }

    private void Start()
    {
        // A false result means the tutorial is not run, and the whole object is switched off
        // before any subscription.
        firstTimeNotify = ClientDataCache.FirstAchievementTut();
        if (!firstTimeNotify)
        {
            gameObject.SetActive(false);
            return;
        }
        
        blurFocus.gameObject.SetActive(false);
        originScale = blurFocus.transform.localScale;

        foreach (var note in queueNotify)
        {
            note._mother = this;
        }
        
        canTakeActionNotify += FireTutorial;
        onFirstCompleteAchievement += OnFirstComplete;
        // Records that Start subscribed, so OnDestroy unsubscribes only in that case.
        _subscribeCount = 1;
    }

    private void OnDestroy()
    {
        if (_subscribeCount == 1)
        {
            canTakeActionNotify -= FireTutorial;
            onFirstCompleteAchievement -= OnFirstComplete;
            _subscribeCount = 0;
        }
        
        // If the object goes away before the queue finished, every note's event is forced on.
        if (!completed)
        {
            foreach (var note in queueNotify)
            {
                note.ForceEventOn();
            }
        }
        
        // Make sure esc is forward
        ZUIManager.Instance.EscIsBack = true;
    }
    
    private void OnFirstComplete()
    {
        // A static flag, so it outlives this instance.
        OnFirstX = true;
    }
    
    #region Event
    public Action onFirstCompleteAchievement;
    public Action canTakeActionNotify;
    private int _subscribeCount = 0;
    private bool completed;

    private void FireTutorial()
    {
        // Preventing esc released
        ZUIManager.Instance.EscIsBack = false;
        
        NextNotify();
    }

    #endregion

    #region Notifies
    [Space(3f)]
    public List<Notify> queueNotify;
    /// <summary>
    /// Starts at -1, so the first NextNotify call runs step 0.
    /// </summary>
    private int currentNotify = -1;
    private bool firstTimeNotify;
    #endregion
    
    #region Use tween
    public void SetFocus(Vector3 canvasTargetPosition, Action action = null)
    {
        if (objectNotify)
        {
            objectNotify.transform.position = canvasTargetPosition;
            objectNotify.SetActive(true);
        }
        
        blurFocus.transform.position = canvasTargetPosition;
        // The blur starts 0.5 larger on x and y, so a scale of 1 begins at 1.5 and tweens back to
        // 1 over durationTweening.
        blurFocus.transform.SetLocalScale(originScale.x + 0.5f, originScale.y + 0.5f, originScale.z);
        blurFocus.SetActive(true);

        // The callback runs only once the shrink tween completes.
        blurFocus.transform.DOScale(originScale, durationTweening).SetEase(scaleEaseType).OnComplete(() =>
        {
            // Open control
            action?.Invoke();
        });
    }
    #endregion

    public void DisableObjectNotify()
    {
        blurFocus.SetActive(false);
        if (objectNotify) objectNotify.SetActive(false);
    }

    public void NextNotify()
    {
        int length = queueNotify.Count;
        
        // With 3 steps, calls one to three run steps 0, 1 and 2, and the fourth call ends the
        // tutorial.
        if (currentNotify < length - 1)
        {
            currentNotify++;
            
            var notify = queueNotify[currentNotify];
            notify.TakeAction();
        }
        else
        {
            gameObject.SetActive(false);

            // Holds once the last step has been reached, and that step's event is forced on.
            if (currentNotify == length - 1) // Only turn on notify when everything looks good
            {
                var notify = queueNotify[currentNotify];
                notify.ForceEventOn();
            }
            
            // Marks completion so OnDestroy does not force every note's event again.
            completed = true;
            
            ZUIManager.Instance.EscIsBack = true;
        }
    }
}
