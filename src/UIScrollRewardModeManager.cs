/*
 * Animates a reward progress bar built from consecutive segments in theData.allData, each with a
 * starter score, milestones and rewards. Two item views, A and B, take turns holding the current
 * segment and slide past each other when it fills. Setup finds the segment that holds the starting
 * score and fills view A. StartProgress uses a UniRx Interval to raise the score toward the
 * smaller of the overall maximum and the segment end, filling the bar. At each milestone it
 * triggers a reward, pauses, and then either resumes or hands over to MoveNextItem. While it runs,
 * touch and escape are blocked, and a reset asked for meanwhile waits in _marked until the maximum
 * is reached.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using MEC;
using DG.Tweening;
using UniRx;

/// <summary>
/// Mode 3 mini:
/// All rewards and milestones are contained in 1 single data object
/// </summary>
public class UIScrollRewardModeManager : MonoBehaviour
{
    [Range(0.3f, 1.5f)] public float movementTime = 0.5f;
    
    /// <summary>
    /// Milliseconds between score ticks.
    /// </summary>
    public int interval = 250;
    /// <summary>
    /// Score added on each tick.
    /// </summary>
    public int delta = 1;
    
    public Ease ease = Ease.Linear;

    public ScrollType type;
    public UIScrollItemMode itemA;
    public UIScrollItemMode itemB;

    public Image theProgress;

    private UIScrollItemMode _currentItem;

    [Header("The Data")]
    public ItemModeData theData;
    
    // Status
    // Checking if bar component is valid
    private bool _valid = true;

    private bool _isTurnA = true;

    /// <summary>
    /// The off-screen spot the outgoing view slides to: the negation of B's origin, so a B origin
    /// at (0, -300) gives (0, 300).
    /// </summary>
    private Vector2 _tempPosition;

    private int _lengthData;
    private int _currentIndex;
    private int _nextIndex;

    private int _maximum; // The maximum score to complete the bar

    private int _currentScore; // The score in progress

    // The min/max of current item in focus
    private int _currentMin;
    private int _currentMax;
    // The last max would be the starter
    private int _lastMax;

    /// <summary>
    /// True while the bar is animating; cleared on reaching the maximum or the last segment.
    /// </summary>
    public bool PreventTouch => _preventTouch;
    private bool _preventTouch;

    public bool ReachedLast => _reachedLast;
    private bool _reachedLast;

    // The flag for resetting the progress
    private bool _marked;

    /// <summary>
    /// Invoked when MoveNextItem runs past the last segment.
    /// </summary>
    public Action ReachTheEnd;

    #region UniRx
    private IDisposable _disposable;
    #endregion

    #region Simplify the bar config
    /// <summary>
    /// _indexTrigger is the next milestone to trigger in the current segment, _trueMax the score
    /// the current run stops at, and _length the score span of the current segment.
    /// </summary>
    private int _indexTrigger;
    private int _trueMax;
    private int _length;
    #endregion

    private void Awake()
    {
        // Check The Data
        _lengthData = theData.allData.Length;
        // With fewer than 3 segments the bar is marked invalid, and MoveNextItem then swaps views
        // without loading new content.
        if (_lengthData < 3)
        {
            _valid = false;
            War.Logger.LogWarning("The Data is less than 3 elements");
        }
    }

    private void Start()
    {
        // Read in Start because it uses B's origin position.
        _tempPosition = -itemB.GetOriginPosition();

        // Redirecting -|<|- and -->|--
        itemA.SetUpMovement(type, movementTime, ease);
        itemB.SetUpMovement(type, movementTime, ease);
    }

    public void Setup(int starter, int max)
    {
        int index = 0;

        for (var i = 0; i < _lengthData; i++)
        {
            RewardAndMilestone item = theData.allData[i];

            // A segment holds the score when starter <= score < Max(): with a segment from 100 to
            // 200, a score of 120 picks it and _lastMax becomes 100.
            if (starter >= item.starter && starter < item.Max())
            {
                index = i;
                _lastMax = item.starter;
                break;
            }
            
            // If no segment holds the score, the bar is flagged as past its last segment and
            // nothing else is set up.
            if (i >= _lengthData - 1)
            {
                _reachedLast = true;
                return;
            }
        }

        _currentScore = starter;
        _maximum = max;
        _currentIndex = index;
        
        print("Index to start: " + index);

        RewardAndMilestone _theItem = theData.allData[index];

        itemA.SetContent(_theItem.rewards, _theItem.milestones, _theItem.starter);
        
        _currentMin = itemA.MinMilestone;
        _currentMax = itemA.MaxMilestone;
        
        _currentItem = itemA;
        
        // The returned index is the next milestone to trigger: with milestones 50, 100 and 150 and
        // a score of 120 it is 2, so milestones 0 and 1 are marked rewarded below.
        _indexTrigger = FindStarterTrigger(_theItem.milestones);
        
        print("Index to start trigger: " + _indexTrigger);
        
        if (_indexTrigger > 0)
        {
            for (int i = _indexTrigger - 1; i >= 0; i--)
            {
                _currentItem.SetRewarded(i);
            }
        }
    }

    public void ResetProgress()
    {
        // Skip if the progress has not yet started
        if (_currentScore <= 0) return;
        
        // While the bar is animating the reset is only recorded, and StartProgress performs it
        // once the maximum is reached.
        if (!_preventTouch)
        {
            _marked = false;
            
            _currentScore = 0;

            _currentIndex = 0;
            _nextIndex = 0;
            _indexTrigger = 0;
            _reachedLast = false;
            
            theProgress.fillAmount = 0;

            // The bar restarts from the first segment's starter.
            RewardAndMilestone item = theData.allData[0];
            _lastMax = item.starter;

            // The content is reloaded into whichever view is current, which need not be A.
            _currentItem.SetContent(item.rewards, item.milestones, item.starter);
            
            // Make A current again
            _currentMin = _currentItem.MinMilestone;
            _currentMax = _currentItem.MaxMilestone;

            // Cancel the timer
            _disposable?.Dispose();
        }
        else
        {
            _marked = true;
        }
    }

    private void MoveNextItem()
    {
        // The finished segment's end becomes the next segment's start and is passed to the new
        // view as its starter.
        _lastMax = _currentMax;

        // increase the index
        _nextIndex = _currentIndex + 1;
        
        // Past the last segment, the end event fires and escape and touch are released; no view
        // moves.
        if (_nextIndex >= _lengthData)
        {
            print("Reach the end!");
            _reachedLast = true;
            
            
            ReachTheEnd?.Invoke();
            // Make sure esc is forward
            ZUIManager.Instance.EscIsBack = true;
            
            _preventTouch = false;
            
            return;
        }

        // Read before the branch so both turns load the same next segment.
        RewardAndMilestone item = theData.allData[_nextIndex];

        // Only setup new value if config is valid
        if (_isTurnA)
        {
            if (_valid) // New Data
            {
                // set up next item
                itemB.SetContent(item.rewards, item.milestones, _lastMax);
                
                _currentMin = itemB.MinMilestone;
                _currentMax = itemB.MaxMilestone;
            }
            
            _currentItem = itemB;
            
            // The outgoing A slides off and then snaps to B's origin; the incoming B slides to A's
            // origin, and its completion advances the index, resets the trigger and restarts
            // progress.
            itemA.Move(_tempPosition, () => 
            {
                itemA.SetPosition(itemB.GetOriginPosition());
            });
            itemB.Move(itemA.GetOriginPosition(), () =>
            {
                _currentIndex++;
                _indexTrigger = 0; // reset trigger
                
                StartProgress();
            });

            // Go to B
        }
        else
        {
            if (_valid) // New Data
            {
                // set up next item
                itemA.SetContent(item.rewards, item.milestones, _lastMax);
                
                _currentMin = itemA.MinMilestone;
                _currentMax = itemA.MaxMilestone;
            }
            
            _currentItem = itemA;
            
            // Mirror of the A turn: B slides off and is then put back at B's origin, while A
            // slides into place and restarts progress.
            itemB.Move(_tempPosition, () =>
            {
                itemB.SetPosition(itemB.GetOriginPosition());
            });
            itemA.Move(itemA.GetOriginPosition(), () =>
            {
                _currentIndex++;
                _indexTrigger = 0; // reset trigger
                
                StartProgress();// Go to Next item
            });

            // Go to A
        }

        // Flipped right away, while the slides run; the move callbacks do not read this flag.
        _isTurnA = !_isTurnA;
    }

    public void StartProgress(bool ignoreConfig = false)
    {
        // Callers that pass true rely on _trueMax and _length already being set, and no old
        // subscription is disposed here.
        if (!ignoreConfig)
        {
            // Simplify
            _trueMax = Mathf.Min(_maximum, _currentMax);

            // To ensure when call start progress, the older disposable will be discarded
            _disposable?.Dispose();

            // The span of the current segment used to scale the fill.
            _length = _currentMax - _lastMax;
        }

        // TakeWhile is checked on every tick, so the stream ends on the tick after the score
        // reaches _trueMax.
        _disposable = Observable
            .Interval(TimeSpan.FromMilliseconds(interval))
            .TakeWhile(_ => _currentScore < _trueMax)
            .Subscribe(_ =>
            {
                // The step is clamped: with a score of 98, delta 3 and _trueMax 100 the score
                // becomes 100, not 101.
                if (_currentScore + delta <= _trueMax) _currentScore += delta;
                else _currentScore = _trueMax;

                // Fill is the share of the segment passed: with _lastMax 100, _currentMax 200 and
                // a score of 150 it is 0.5.
                theProgress.fillAmount = (float) (_currentScore - _lastMax) / _length;

                // Check milestone
                if (_currentScore >= theData.allData[_currentIndex].milestones[_indexTrigger] &&
                    !_currentItem.IsTriggeredAt(_indexTrigger))
                {
                    // Trigger next item reward
                    _currentItem.SetTriggerRewardAt(_indexTrigger);

                    // Moves on to the next milestone so the same one is not triggered twice.
                    _indexTrigger++; // increase the trigger
                    
                    // The ticker stops while the reward is shown, and the delayed call below
                    // restarts it.
                    _disposable.Dispose();
                    
                    Timing.CallDelayed(0.5f, () =>
                    {
                        // At the segment end the bar drains and the next segment slides in;
                        // otherwise the run resumes with the current _trueMax.
                        if (_currentScore == _currentMax)
                        {
                            theProgress.DOFillAmount(0, movementTime);
                            MoveNextItem();
                        }
                        else
                        {
                            StartProgress(true);
                        }
                    });
                }

                // Check maximum
                if (_currentScore >= _maximum)
                {
                    // Reaching the overall maximum releases escape and touch, and then runs any
                    // reset that was asked for during the animation.
                    War.Logger.Log("Reached maximum");

                    ZUIManager.Instance.EscIsBack = true;

                    _preventTouch = false;

                    if (_marked)
                    {
                        ResetProgress();
                    }
                }
            })
            .AddTo(this);
    }

    /// <summary>
    /// Skip to max progress =))
    /// </summary>
    public void SetProgress()
    {
        // Simplify
        _length = _currentMax - _lastMax;
        
        // Set progress
        theProgress.fillAmount = (float) (_currentScore - _lastMax) / _length;
    }

    /// <summary>
    /// Starting the saved progress but call from outside
    /// </summary>
    public void SetProgressAndStart()
    {
        War.Logger.Log("Setup and starting");

        // Already at the maximum: the bar is drawn in its final state with no animation.
        if (_currentScore >= _maximum)
        {
            SetProgress();
            return;
        }
        
        // 1st initial data
        _preventTouch = true;
        // Escape stays locked until the maximum or the last segment is reached.
        ZUIManager.Instance.EscIsBack = false; // Lock esc
        
        // Simplify
        _length = _currentMax - _lastMax;
        // These values are set here because StartProgress is called with ignoreConfig and does not
        // compute them.
        _trueMax = Mathf.Min(_maximum, _currentMax);
        
        // Started after a 0.1 second delay; passing true keeps the values set above.
        Timing.CallDelayed(0.1f, () => { StartProgress(true); });
    }

    private int FindStarterTrigger(int[] milestones)
    {
        int index = 0;
        
        var miles = milestones;

        // Checks consecutive milestone pairs; a score below the first milestone gives 0.
        for (int i = 0; i < miles.Length - 1; i++)
        {
            if (_currentScore >= miles[i] && _currentScore < miles[i + 1])
            {
                index = i + 1;
                break;
            }
        }

        return index;
    }
}
