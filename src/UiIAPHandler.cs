/*
 * Drives a three-page in-app purchase book. On enable it binds three of allIAPPages onto the
 * book's papers, choosing between a big-sale layout when Helper reports positive time for
 * Saturday, a layout based on the highest level that also picks a starting page at random, or
 * disabling every offer when all aircraft are unlocked. It then selects a page and may start
 * automatic paging. Page state lives in _currentPage and _prePage, while static PageIndex carries
 * the wanted page between enables. Arrows, action buttons and automatic paging all update these,
 * the scroll position, arrow visibility and the highlighted action button. Flip sequences are
 * tweens targeted at this component, and manual navigation stops automatic paging through
 * _flagStopChange and _disposable.
 */
using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using Elite.Data;
using Sirenix.OdinInspector;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;
using War;
using Random = UnityEngine.Random;
using Logger = War.Logger;
 
[RequireComponent(typeof(IAPManager))]
public class UiIAPHandler : MonoBehaviour
{
    private MapCamera _mapCam;
 
    private IAPManager _iapManager;

    public AutoFlip bookFlip;
    [Range(0.1f, 0.5f)] public float timeFlipPage = 0.5f;

    [Range(0.05f, 0.25f)] public float timeWaitEachPage = 0.2f;
    private bool _dirLeft2Right = true;

    [Range(3, 10)] public float timeWaitChangePage = 5f;

    /// <summary>
    /// -1 means no page is selected yet; ButtonSelectedAction skips deselecting a previous button
    /// while _prePage is negative.
    /// </summary>
    private int _currentPage = -1;
    /// <summary>
    /// Everything indexes papers, actionButtons and pages 0 to 2; Awake checks that papers and
    /// actionButtons have exactly 3 entries and that listIAP has at least 3.
    /// </summary>
    private readonly int _maxPage = 3;
 
    public GameObject[] allIAPPages;

    private void Awake()
    {
        _iapManager = GetComponent<IAPManager>();
        _mapCam = Camera.main.GetComponent<MapCamera>();

        // A mismatched setup deactivates the handler during Awake, so the paging code does not run
        // on it.
        if (bookFlip.ControledBook.papers.Length != _maxPage)
        {
            Logger.LogError("Always have 3 papers. Plz check out!!");
            gameObject.SetActive(false);
            return;
        }

        if (_maxPage != actionButtons.Length || _iapManager.listIAP.Count < _maxPage)
        {
            Logger.LogError("Action Buttons is only allowed by 3 items or the IAP's Page have less than 4 iap to show, Always is 4. Plz check out!!");
            gameObject.SetActive(false);
            return;
        }
    }

    private void OnEnable()
    {
        // Binding runs first because OnBigSale and ChangePageToShow may set PageIndex, which
        // SetSelectedPage reads next.
        if (AirCraftHandler.Instance.IsUnlockAllAircaft())
        {
            DisableAllIAP();
        }
        else
        {
            var time = Helper.CalculateTimeForSpecificDay(DayOfWeek.Saturday);
            if (time > 0)
            {
                OnBigSale(time);
            }
            else
            {
                ChangePageToShow();
            }
        }

        SetSelectedPage();
        OnShow();
        // With DisableAutoPick, ChangePageToShow keeps the previous binding; the highlight is
        // refreshed here, and the flag is cleared so it applies to one enable only.
        if (DisableAutoPick)
        {
            ButtonSelectedAction();
        }

        DisableAutoPick = false;
    }

    
    [Space(5)] [Header("UI Elements")] public GameObject blocker;

    public ScrollRect scrollView;
    public Button exitBtn;
    public Button previousBtn;
    public Button nextBtn;
    public Sprite iconSelected;
    public Sprite iconDeselected;
    [Space(3)] [ListDrawerSettings(HideAddButton = true, HideRemoveButton = true)]
    public Button[] actionButtons;
    
    private int _prePage = -1;

    public static int PageIndex = 0;
    private IDisposable _disposable;

    private void Start()
    {
        previousBtn.onClick.AddListener(PrePage);
        nextBtn.onClick.AddListener(NextPage);

        var preTransform = previousBtn.gameObject.transform;
        var nextTransform = nextBtn.gameObject.transform;
        // The arrows bob 7 units outward and back in an endless yoyo loop.
        var toXPre = preTransform.localPosition.x - 7f;
        var toXNext = nextTransform.localPosition.x + 7f;
        
        preTransform.DOLocalMoveX(toXPre, 0.1f).SetLoops(-1, LoopType.Yoyo);
        nextTransform.DOLocalMoveX(toXNext, 0.1f).SetLoops(-1, LoopType.Yoyo);

        // Flip duration must match timeFlipPage, because the sequences wait timeFlipPage plus a
        // pause between flips.
        bookFlip.PageFlipTime = timeFlipPage;
    }

    public void ShowNotes()
    {
        blocker.SetActive(true);
        exitBtn.gameObject.SetActive(true);
    }
    
    private void SetSelectedPage()
    {
        // Automatic paging always starts from page 0; out-of-range values are also reset here.
        if (PageIndex < 0 || PageIndex >= _maxPage || AutoChangePage)
        {
            PageIndex = 0;
        }

        if (PageIndex == 0)
        {
            previousBtn.gameObject.SetActive(false);
            if (!nextBtn.gameObject.activeSelf)
            {
                nextBtn.gameObject.SetActive(true);
            }
        }
        else if (PageIndex == _maxPage - 1)
        {
            nextBtn.gameObject.SetActive(false);
            if (!previousBtn.gameObject.activeSelf)
            {
                previousBtn.gameObject.SetActive(true);
            }
        }
        else
        {
            if (!previousBtn.gameObject.activeSelf)
            {
                previousBtn.gameObject.SetActive(true);
            }

            if (!nextBtn.gameObject.activeSelf)
            {
                nextBtn.gameObject.SetActive(true);
            }
        }

        var btn = actionButtons[PageIndex];
        btn.gameObject.transform.DOScale(1.15f, 0.2f);
        btn.image.sprite = iconSelected;
        
        // Example: page 2 gives 2/3 ≈ 0.667, so the scroll never reaches 1.
        scrollView.horizontalNormalizedPosition = Mathf.Clamp01(PageIndex / (float)_maxPage);

        if (PageIndex != _currentPage)
        {
            _prePage = _currentPage;
            _currentPage = PageIndex;
            // Sets the paper directly without a flip animation, since the book is just being
            // shown.
            bookFlip.ControledBook.CurrentPaper = PageIndex;
        }
    }

    public void ShowSpecificPage(int index = 0)
    {
        SoundBase._instance?.ClickActionSound();

        //Check index valid
        if (index < 0 || index >= _maxPage)
        {
            index = 0;
        }

        // Example: from page 0 to page 2, delta is 2, and the book flips right twice.
        var delta = Math.Abs(_currentPage - index);
        if (delta == 0)
        {
            return;
        }

        // Stops automatic paging: the running sequence checks this flag, and the pending delay is
        // disposed.
        _flagStopChange = true;
        _disposable?.Dispose();
        
        var leftToRight = _currentPage < index;
        TransformNotes(delta, leftToRight);
        
        _prePage = _currentPage;
        _currentPage = index;

        //ScrollView
        scrollView.horizontalNormalizedPosition = Mathf.Clamp01(_currentPage / (float)_maxPage);
        
        DirButtonChange();
        ButtonSelectedAction();
    }
    
    private bool _flagStopChange;

    public static bool AutoChangePage = false;

    private void AutomaticChange()
    {
        if (AutoChangePage == false)
        {
            return;
        }

        _disposable?.Dispose();

        // Paging bounces between the ends: reaching page 0 turns it rightward, and reaching page 2
        // turns it leftward.
        if (_currentPage == 0)
        {
            _dirLeft2Right = true;
        }

        if (_currentPage == (_maxPage - 1))
        {
            _dirLeft2Right = false;
        }

        // This is the number of flips to the far end. Example: page 0 moving right gives 2; page 1
        // moving right gives 1.
        var timeLoop = _dirLeft2Right ? (_maxPage - _currentPage - 1) : _currentPage;

        // The returned handle is kept so that manual navigation and OnHide can call Dispose on it
        // before it fires.
        _disposable = this.Delay(timeWaitChangePage, () =>
        {
            Sequence seq = DOTween.Sequence().SetTarget(this);
            seq.AppendCallback(() =>
            {
                // Checked on each loop so that a manual navigation made after the sequence started
                // ends it.
                if (_flagStopChange == true)
                {
                    DOTween.Kill(seq);
                    return;
                }

                ActionPage(_dirLeft2Right);
                if (_dirLeft2Right)
                {
                    _prePage = _currentPage;
                    _currentPage++;
                    if (_currentPage >= _maxPage)
                    {
                        _currentPage = _maxPage - 1;
                    }
                }
                else
                {
                    _prePage = _currentPage;
                    _currentPage--;
                    if (_currentPage < 0)
                    {
                        _currentPage = 0;
                    }
                }

                scrollView.horizontalNormalizedPosition = Mathf.Clamp01(_currentPage / (float)_maxPage);

                DirButtonChange();
                ButtonSelectedAction();
            }).AppendInterval(timeFlipPage + timeWaitChangePage).SetLoops(timeLoop).OnComplete(() =>
            {
                _dirLeft2Right = !_dirLeft2Right;
                AutomaticChange();
            }).Play();
        });
    }

    public void NextPage()
    {
        SoundBase._instance?.ClickActionSound();

        //Check index valid
        if (_currentPage >= _maxPage - 1)
        {
            return;
        }

        _flagStopChange = true;
        _disposable?.Dispose();
        
        _prePage = _currentPage;
        _currentPage++;

        scrollView.horizontalNormalizedPosition = Mathf.Clamp01(_currentPage / (float)_maxPage);

        if (_currentPage == _maxPage - 1)
        {
            nextBtn.gameObject.SetActive(false);
        }
        else
        {
            if (!previousBtn.gameObject.activeSelf)
            {
                previousBtn.gameObject.SetActive(true);
            }
        }

        ButtonSelectedAction();

        TransformNotes(1);
    }

    public void PrePage()
    {
        SoundBase._instance?.ClickActionSound();

        //Check index valid
        if (_currentPage <= 0)
        {
            return;
        }

        _flagStopChange = true;
        _disposable?.Dispose();
        
        _prePage = _currentPage;
        _currentPage--;

        scrollView.horizontalNormalizedPosition = Mathf.Clamp01(_currentPage / (float)_maxPage);

        if (_currentPage == 0)
        {
            previousBtn.gameObject.SetActive(false);
        }
        else
        {
            if (!nextBtn.gameObject.activeSelf)
            {
                nextBtn.gameObject.SetActive(true);
            }
        }

        ButtonSelectedAction();
        TransformNotes(1, false);
    }

    private void TransformNotes(int delta, bool isLeftToRight = true)
    {
        // Buttons stay disabled until every flip finishes. Example: delta 2, flip 0.5 s and pause
        // 0.2 s re-enable them after about 1.4 s.
        TransformNotesAction(false);

        var seq = DOTween.Sequence().SetTarget(this);
        seq.AppendCallback(() => { ActionPage(isLeftToRight); })
            .AppendInterval(timeFlipPage + timeWaitEachPage).SetLoops(delta).OnComplete(() =>
            {
                TransformNotesAction(true);
            }).Play();
    }

    private void TransformNotesAction(bool interactable)
    {
        previousBtn.interactable = interactable;
        nextBtn.interactable = interactable;

        foreach (var actionBtn in actionButtons)
        {
            actionBtn.interactable = interactable;
        }
    }

    private void ButtonSelectedAction()
    {
        //Check index valid
        if (_currentPage < 0 || _currentPage >= _maxPage)
        {
            _currentPage = 0;
        }

        // The highlight is unchanged when the page did not change.
        if (_prePage == _currentPage)
        {
            return;
        }

        if (_prePage >= 0)
        {
            // The previous button gets the normal sprite and scale back before the new one is
            // enlarged.
            Button unselected = actionButtons[_prePage];
            unselected.image.sprite = iconDeselected;

            unselected.gameObject.transform.DOScale(1f, 0.2f);
        }

        Button selected = actionButtons[_currentPage];
        selected.gameObject.transform.DOScale(1.15f, 0.2f);
        selected.image.sprite = iconSelected;
    }

    private void ActionPage(bool isLeftToRight)
    {
        if (isLeftToRight)
        {
            bookFlip.FlipRightPage();
        }
        else
        {
            bookFlip.FlipLeftPage();
        }
    }

    private void DirButtonChange()
    {
        if (_currentPage == 0)
        {
            previousBtn.gameObject.SetActive(false);
            if (!nextBtn.gameObject.activeSelf)
            {
                nextBtn.gameObject.SetActive(true);
            }
        }
        else if (_currentPage == _maxPage - 1)
        {
            nextBtn.gameObject.SetActive(false);
            if (!previousBtn.gameObject.activeSelf)
            {
                previousBtn.gameObject.SetActive(true);
            }
        }
        else
        {
            if (!previousBtn.gameObject.activeSelf)
            {
                previousBtn.gameObject.SetActive(true);
            }

            if (!nextBtn.gameObject.activeSelf)
            {
                nextBtn.gameObject.SetActive(true);
            }
        }
    }

    private void OnBigSale(int time)
    {
        var levelHighest = ClientDataCache.LevelHighestNormalMode;

        // Example: highest level 12 gives 12/5 - 1 = 1.
        var startPage = (levelHighest / 5) - 1; //Calculate start page need to bind

        //Check limit index
        if (startPage < 0)
        {
            startPage = 0;
        }

        if (startPage >= _maxPage)
        {
            startPage = _maxPage - 1;
        }

        //Check over limit if add limit iaps shop
        var startData = startPage;
        var allIAPLength = allIAPPages.Length;
        // Shifts the first bound page so all three fit within allIAPPages. Example: 4 pages and
        // startPage 2 give startData 1.
        if ((startPage + _maxPage) > allIAPLength)
        {
            startData = allIAPLength - _maxPage;
        }

        //Reset IAPs
        for (int i = 0; i < allIAPPages.Length; i++)
        {
            allIAPPages[i].SetActive(false);
        }

        var book = bookFlip.ControledBook;
        var papers = book.papers;

        for (int i = 0; i < _maxPage; i++)
        {
            var paper = papers[i];

            //Bind IAP to active
            var iapPage = allIAPPages[startData + i];
            iapPage.SetActive(true);
            paper.Front = iapPage;

            var unit = iapPage.GetComponent<IAPUnit>();
            if (unit)
            {
                unit.ActiveBigSaleTime(time);
            }
        }

        // A big sale always opens on the last paper.
        PageIndex = _maxPage - 1;
    }

    private void ChangePageToShow()
    {
        if (DisableAutoPick)
        {
            return;
        }

        // Example: highest level 14 gives 15/5 - 2 = 1; level 4 gives -1, which is clamped to 0.
        var levelHighest = ClientDataCache.LevelHighestNormalMode + 1;

        var startPage = (levelHighest / 5) - 2; //Calculate start page need to bind

        //Check limit index
        if (startPage < 0)
        {
            startPage = 0;
        }

        if (startPage >= _maxPage)
        {
            startPage = (_maxPage - 1);
        }

        //Check over limit if add limit iaps shop
        var startData = startPage;
        var allIAPLength = allIAPPages.Length;
        if ((startPage + _maxPage) > allIAPLength)
        {
            startData = (allIAPLength - _maxPage);
        }

        //Reset IAPs
        for (int i = 0; i < allIAPPages.Length; i++)
        {
            allIAPPages[i].SetActive(false);
        }

        var book = bookFlip.ControledBook;
        var papers = book.papers;

        for (int i = 0; i < _maxPage; i++)
        {
            var paper = papers[i];

            //Bind IAP to active
            var iapPage = allIAPPages[startData + i];
            iapPage.SetActive(true);
            paper.Front = iapPage;

            // The paper at index startPage is left for the sale animation at the end; every other
            // paper gets ActiveOthers.
            if (i == startPage)
            {
                continue;
            }

            var unit = iapPage.GetComponent<IAPUnit>();
            if (unit)
            {
                unit.ActiveOthers();
            }
        }

        //Random select page
        if (startPage <= 1)
        {
            if (PageIndex == 0)
            {
                var isLucky = Helper.IsLucky(70);
                var pageSelected = isLucky ? (_maxPage - 1) : (_maxPage - 2);

                var smallestAircraftLevelLocked =
                    AirCraftHandler.Instance.GetLargestAircraftLocked(6, false);
                // A locked aircraft level overrides the random pick. Example: level 2 selects page
                // 1. A level of 0 would give -1, which SetSelectedPage resets to 0.
                if (smallestAircraftLevelLocked != -1 && (pageSelected + 1) != smallestAircraftLevelLocked)
                {
                    pageSelected = smallestAircraftLevelLocked - 1;
                    if (pageSelected >= _maxPage)
                    {
                        pageSelected = _maxPage - 1;
                    }
                }

                PageIndex = pageSelected;
            }
        }
        else
        {
            var isFirstRandom = Helper.IsLucky(75);
            var smallestAircraftLevelLocked = AirCraftHandler.Instance.GetLargestAircraftLocked(6, false);

            if (smallestAircraftLevelLocked != -1)
            {
                var pageStart = startPage;
                if (pageStart + 1 != smallestAircraftLevelLocked)
                {
                    pageStart = smallestAircraftLevelLocked - 1;
                    if (pageStart >= _maxPage)
                    {
                        pageStart = (_maxPage - 1);
                    }
                }

                // 75% of the time, pageStart is favoured using a PlayerPrefs counter that holds
                // how many times that page was shown.
                if (isFirstRandom == true)
                {
                    var nameKey = $"AircraftX_{pageStart}_Show";
                    if (PlayerPrefs.HasKey(nameKey))
                    {
                        // Trace: no key sets 1 and shows pageStart; counts 1 to 4 become 2 to 5
                        // and also show pageStart; from 5 on, page 1 or 2 is picked at random
                        // instead.
                        var count = PlayerPrefs.GetInt(nameKey, 1);
                        if (count >= 5)
                        {
                            // The integer Random.Range excludes its maximum, so this yields 1 or
                            // 2.
                            PageIndex = Random.Range(_maxPage - 2, _maxPage);
                            if (PageIndex != pageStart)
                            {
                                nameKey = $"AircraftX_{PageIndex}_Show";
                                if (PlayerPrefs.HasKey(nameKey))
                                {
                                    var showCount = PlayerPrefs.GetInt(nameKey, 1);
                                    if (showCount < 5)
                                    {
                                        // Also counts how often the randomly picked page was
                                        // shown, capped at 5.
                                        PlayerPrefs.SetInt(nameKey, showCount + 1);
                                    }
                                }
                                else
                                {
                                    PlayerPrefs.SetInt(nameKey, 1);
                                }
                            }
                        }
                        else
                        {
                            PlayerPrefs.SetInt(nameKey, count + 1);
                            PageIndex = pageStart;
                        }
                    }
                    else
                    {
                        PlayerPrefs.SetInt(nameKey, 1);
                        PageIndex = pageStart;
                    }
                }
                else
                {
                    // In the other 25%, any of the three pages may be picked.
                    PageIndex = Random.Range(0, _maxPage);
                }
            }
            else
            {
                // With no locked aircraft, the last page is picked 75% of the time, otherwise the
                // middle page.
                PageIndex = isFirstRandom ? (_maxPage - 1) : (_maxPage - 2);
            }
        }

        //Active sale animation
        var unitSale = papers[startPage].Front.GetComponent<IAPUnit>();
        if (unitSale)
        {
            unitSale.ActiveSale(startPage);
        }
    }

    private void DisableAllIAP()
    {
        for (int i = 0; i < allIAPPages.Length; i++)
        {
            var iapPage = allIAPPages[i];
            var unit = iapPage.GetComponent<IAPUnit>();
            if (unit)
            {
                unit.DisableIAP();
            }
        }
    }

    private void OnShow()
    {
        if (_mapCam)
        {
            _mapCam.enabled = false;
        }
        
        _flagStopChange = false;
        AutomaticChange();
    }

    public void OnHide()
    {
        SoundBase.instance?.ClickActionSound();

        if (_mapCam)
        {
            _mapCam.enabled = true;
        }

        // Clears the static flag so that the next enable does not restart automatic paging unless
        // it is set again.
        AutoChangePage = false;
        _disposable?.Dispose();
        var unselected = actionButtons[_currentPage];
        unselected.image.sprite = iconDeselected;
        // Resets the scale instantly rather than tweening, since the view is closing.
        unselected.gameObject.transform.SetLocalScale(1f, 1f, 1f);

        if (_currentPage != PageIndex)
        {
            _prePage = _currentPage;
            _currentPage = PageIndex;
            // Snaps the book to PageIndex without animation, so the next show starts from it.
            bookFlip.ControledBook.CurrentPaper = PageIndex;
        }

        // Kills only tweens targeted at this component, which are the flip sequences; the arrow
        // bobbing targets the arrow transforms and keeps running.
        DOTween.Kill(this);
        // Killed sequences skip their OnComplete, so the buttons are re-enabled here instead.
        TransformNotesAction(true);
    }
    
    /// <summary>
    /// When set, the next enable keeps the existing binding and page; it is cleared at the end of
    /// that OnEnable.
    /// </summary>
    public static bool DisableAutoPick = false;
}
