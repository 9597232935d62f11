/*
 * Runs an endless two-slide carousel in which itemA and itemB take turns showing entries from
 * theData. One item slides out to the mirror of itemB's resting position while the other slides
 * into itemA's resting position. Start fills itemA with the current entry, configures both items
 * and starts a looping DOTween sequence that waits freezingTime and then calls MoveItem.
 * _currentIndex advances in the incoming item's completion callback, wrapping to 0 and skipping
 * the single index set by IgnoreItemAtIndex. TakeAction invokes the UnityEvent for that current
 * index.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class UIScrollManager : MonoBehaviour
{
    public ScrollType type;
    public UIScrollItem itemA;
    public UIScrollItem itemB;

    [Header("The Data")]
    public UIScrollData theData;

    private Vector2 _tempPosition;
    private int _lengthData;

    [Header("The Action")]
    public UnityEvent [] allEvent;

    private int _currentIndex;
    private int _nextIndex;

    private Sequence _seq;

    [Range(0.5f, 2.5f)] public float freezingTime = 1;
    [Range(0.3f, 1.5f)] public float movementTime = 0.5f;

    public Ease ease = Ease.Linear;

    private bool _valid = true;

    private bool _isTurnA = true;

    private int _indexIgnore = -1;

    private void Awake()
    {
        _lengthData = theData.data.Length;

        // With fewer than 3 entries _valid is false: Start fills itemB once, and MoveItem stops
        // changing content, so the two slides just alternate.
        if (_lengthData < 3)
        {
            _valid = false;
            War.Logger.LogWarning("The Data is less than 3 elements");
        }
    }

    void Start ()
    {
        // Items that leave the view move here; for example, itemB resting at (400, 0) gives (-400,
        // 0).
        _tempPosition = -itemB.GetOriginPosition();

        itemA.SetUpMovement(type, movementTime, ease);
        itemB.SetUpMovement(type, movementTime, ease);

        // This takes effect only if IgnoreItemAtIndex ran before Start, since _indexIgnore starts
        // at -1.
        if (_indexIgnore == _currentIndex)
        {
            _currentIndex++;
            if (_currentIndex >= _lengthData)
            {
                _currentIndex = 0;
            }
        }

        var first = theData.data[_currentIndex];

        itemA.SetVisualize(first.sprite);
        

        if (first.useTermLocalize)
        {
            itemA.SetContent(I2.Loc.LocalizationManager.GetTranslation(first.termID));
        }
        else
        {
            itemA.SetContent(first.content);
        }
            
        // itemB is filled here, with the next non-ignored entry, only when there are fewer than 3
        // entries; otherwise MoveItem loads it before each slide.
        if (!_valid)
        {
            var index = _currentIndex + 1;
            if (index >= _lengthData)
            {
                index = 0;
            }

            if (index == _indexIgnore)
            {
                index++;
                if (index >= _lengthData)
                {
                    index = 0;
                }
            }

            var second = theData.data[index];

            itemB.SetVisualize(second.sprite);
            if (second.useTermLocalize)
            {
                itemB.SetContent(I2.Loc.LocalizationManager.GetTranslation(second.termID));
            }
            else
            {
                itemB.SetContent(second.content);
            }
        }

        Starting();
    }

    public void IgnoreItemAtIndex(int index)
    {
        _indexIgnore = index;
    }

    #region Handle Function

    public void Starting()
    {
        War.Logger.Log("Starting");
        _seq = DOTween.Sequence();
        // SetLoops(-1) repeats the interval-then-MoveItem pair forever; the slide tweens run
        // during the following interval because the callback returns at once.
        _seq.AppendInterval(freezingTime).AppendCallback(MoveItem).SetLoops(-1);
        _seq.Play();
    }

    /// <summary>
    /// Rewinds the sequence to its first interval, which requires Starting to have created _seq.
    /// </summary>
    public void RestartScroll()
    {
        _seq.Restart();
    
    }

    private void MoveItem()
    {
        // The next index wraps and then skips _indexIgnore once; for example, with 4 entries,
        // current 2 and ignore 3, index 3 is skipped and 0 is shown.
        _nextIndex = _currentIndex + 1;

        if (_nextIndex >= _lengthData)
        {
            _nextIndex = 0;
        }

        if (_nextIndex == _indexIgnore)
        {
            _nextIndex++;
            if (_nextIndex >= _lengthData)
            {
                _nextIndex = 0;
            }
        }

        var nextData = theData.data[_nextIndex];


        // _isTurnA says which item is on screen: on A's turn itemB is loaded and slides in while
        // itemA slides out, and on the next call the roles swap.
        if (_isTurnA)
        {
            if (_valid)
            {
                itemB.SetVisualize(nextData.sprite);
                if (nextData.useTermLocalize)
                {
                    itemB.SetContent(I2.Loc.LocalizationManager.GetTranslation(nextData.termID));
                }
                else
                {
                    itemB.SetContent(nextData.content);
                }
            }

            itemA.Move(_tempPosition, delegate
            {
                // itemA is parked at itemB's resting spot so that it can slide in on the next
                // turn.
                itemA.SetPosition(itemB.GetOriginPosition());
            });

            itemB.Move(itemA.GetOriginPosition(), delegate
            {
                // The index advances only when the incoming slide finishes, so TakeAction during a
                // slide still uses the entry being replaced.
                _currentIndex++;

                if (_currentIndex >= _lengthData)
                {
                    _currentIndex = 0;
                }

                if (_currentIndex == _indexIgnore)
                {
                    _currentIndex++;
                    if (_currentIndex >= _lengthData)
                    {
                        _currentIndex = 0;
                    }
                }

            });
        }
        else
        {

            if (_valid)
            {
                itemA.SetVisualize(nextData.sprite);
                if (nextData.useTermLocalize)
                {
                    itemA.SetContent(I2.Loc.LocalizationManager.GetTranslation(nextData.termID));
                }
                else
                {
                    itemA.SetContent(nextData.content);
                }
            }

            itemB.Move(_tempPosition, delegate
            {
                // itemB returns to its own resting spot, ready to slide in on the next A turn.
                itemB.SetPosition(itemB.GetOriginPosition());
            });

            itemA.Move(itemA.GetOriginPosition(), delegate
            {
                _currentIndex++;
                if (_currentIndex >= _lengthData)
                {
                    _currentIndex = 0;
                }

                if (_currentIndex == _indexIgnore)
                {
                    _currentIndex++;
                    if (_currentIndex >= _lengthData)
                    {
                        _currentIndex = 0;
                    }
                }
            });
        }

       
        // Flipped right away rather than in a tween callback, so consecutive calls alternate
        // items.
        _isTurnA = !_isTurnA;

    }

    public void TakeAction()
    {
        // Indexes with no matching allEvent entry do nothing, and the null-conditional skips empty
        // slots.
        if (_currentIndex < allEvent.Length)
        {
            allEvent[_currentIndex]?.Invoke();
        }
    }


    #endregion
}
