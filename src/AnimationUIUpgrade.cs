/*
 * Moves home-screen elements out of the way and back when the upgrade view opens and closes. Start
 * stores fixed offsets and records each element's home position and parent before any tween runs.
 * OnShowAnimationUIUpgrade reparents the plane selector and middle bar under this object and
 * animates them into the upgrade layout in two chained stages, or snaps them there with no delay.
 * OnHideAnimationUIUpgrade restores the parents and tweens everything back. During a transition,
 * back navigation and touches are blocked for twice the stage duration.
 */
using DG.Tweening;
using Elite.Data;
using ZenveZa;
using UnityEngine;
using UnityEngine.UI;

public class AnimationUIUpgrade : MonoBehaviour
{
    [Header("Animation upgrade plane")]
    public RectTransform selectplane_upgrade;
    public GameObject planeName;
    public Image focusPlaneImage;
    public RectTransform[] spaceMiddle;
    public RectTransform BarMiddle_new;
    public RectTransform NewBottom_new;
    public RectTransform[] BarQuest_StarChest;
    public RectTransform SpaceButtonPlay;
    public GameObject RoadLight;
    public GameObject lockScreen;

    /// <summary>
    /// Original parents captured in TempParent so SetObjectParentToDefault can put the moved
    /// elements back.
    /// </summary>
    private Transform tempParentMenuHome;
    private Transform tempParentUpgradeElement;

    /// <summary>
    /// Home positions and scale captured once in Start; AnimationReturnHome tweens back to these
    /// values.
    /// </summary>
    private Vector3 tempPosSelectplane_upgrade;
    private Vector3 tempPosBarMiddle;
    private Vector3 tempScaleBarMiddle;
    private float tempPosNewBottom;
    private Vector3 tempQuest;
    private float tempSpaceButtonPlay;

    private Transform _thisTrans;
    private Vector3 _newBottomNewPosition;
    private Vector3 _spaceButtonPlayNewPosition;
    /// <summary>
    /// Target x positions for the two quest bars (A) and the two middle spacers (B), mirrored left
    /// and right.
    /// </summary>
    private Vector3 _deltaA1;
    private Vector3 _deltaA2;
    private Vector3 _deltaB1;
    private Vector3 _deltaB2;
    /// <summary>
    /// Target y for the middle bar, which is also scaled down to 80 percent.
    /// </summary>
    private Vector3 _deltaC;
    private Vector3 _deltaScale;

    public Image[] imageBtnWingmanButtons;

    private void Awake()
    {
        _thisTrans = this.transform;
    }

    // Use this for initialization
    public void Start()
    {
        _deltaA1 = new Vector3(-600, 0, 0);
        _deltaA2 = new Vector3(600, 0, 0);
        _deltaB1 = new Vector3(-480, 0, 0);
        _deltaB2 = new Vector3(480, 0, 0);
        _deltaC = new Vector3(0, 400, 0);
        _deltaScale = new Vector3(0.8f, 0.8f, 1.0f);

        // Home positions must be captured before any show animation moves the elements.
        TempLocalPosition();
        TempParent();
    }

    void TempLocalPosition()
    {
        tempPosSelectplane_upgrade = selectplane_upgrade.transform.localPosition;
        tempPosBarMiddle = BarMiddle_new.anchoredPosition;
        tempScaleBarMiddle = BarMiddle_new.transform.localScale;
        tempPosNewBottom = NewBottom_new.anchoredPosition.y;
        tempSpaceButtonPlay = SpaceButtonPlay.anchoredPosition.y;
        tempQuest = BarQuest_StarChest[0].anchoredPosition;
        _newBottomNewPosition = NewBottom_new.anchoredPosition;
        // Pushes the bottom bar down by twice its own height, e.g. a 200-high bar at y 0 ends at y
        // -400.
        _newBottomNewPosition.y -= NewBottom_new.rect.height * 2f;
        _spaceButtonPlayNewPosition = NewBottom_new.anchoredPosition;
        // The play-button target starts from the bottom bar's position, not its own, then drops
        // 500 units.
        _spaceButtonPlayNewPosition.y -= 500.0f;
    }

    void TempParent()
    {
        tempParentUpgradeElement = selectplane_upgrade.transform.parent;
        tempParentMenuHome = BarMiddle_new.transform.parent;
    }

    bool CheckGoUIUpgradeFromMenu()
    {
        var stackCount = ZUIPopupStack.Instance.mAllUIStackSite.Count;
        // A stack count of 0 or 1 counts as coming straight from the menu.
        if (stackCount <= 1) // Just one state exist: MenuHome
        {
            return true;
        }
        return false;
    }

    bool CheckReturnUIUpgradeFromGameplay()
    {
        if (ShowPopUpChoose.checkGoUIUpgrade)
        {
            return true;
        }
        return false;
    }

    void SetObjectParentToUIUpgrade()
    {
        // Reparenting comes before any tween so the elements move within this object's hierarchy
        // while the upgrade view is open.
        BarMiddle_new.transform.SetParent(_thisTrans);
        selectplane_upgrade.transform.SetParent(_thisTrans);
    }

    void SetObjectParentToDefault()
    {
        BarMiddle_new.transform.SetParent(tempParentMenuHome);
        selectplane_upgrade.transform.SetParent(tempParentUpgradeElement);
    }

    void DisableWingmanButtons()
    {
        foreach (var item in imageBtnWingmanButtons)
        {
            item.raycastTarget = false;
        }
    }

    void EnableWingmanButtons()
    {
        foreach (var item in imageBtnWingmanButtons)
        {
            item.raycastTarget = true;
        }
    }

    void StopZUIBackWhenAnimation(float timeDuration)
    {
        // Two stages: the quest bars move first, then the remaining elements start in their
        // OnComplete, so the full transition lasts twice timeDuration, e.g. 0.5 s becomes 1 s.
        var stageCount = 2.0f;
        // Back navigation is turned off for the whole transition and turned back on by the delayed
        // callback.
        ZUIManager.Instance.EscIsBack = false;
        MEC.Timing.CallDelayed(timeDuration * stageCount, () =>
        {
            ZUIManager.Instance.EscIsBack = true;
        });
    }

    void DisableSpaceButton(float timeDuration)
    {
        var stageCount = 2.0f;
        MEC.Timing.CallDelayed(timeDuration * stageCount, () =>
        {
            // The play button is hidden only after both stages, so it can still slide out of view
            // first.
            SpaceButtonPlay.gameObject.SetActive(false);
        });
    }

    void EnableSpaceButton()
    {
        SpaceButtonPlay.gameObject.SetActive(true);
    }


    void LockScreenWhenAnimation(float timeDuration)
    {
        var stageCount = 2.0f;
        lockScreen.SetActive(true);
        MEC.Timing.CallDelayed(timeDuration * stageCount, () =>
        {
            lockScreen.SetActive(false);
        });
    }

    Vector3 GetNewPosSelectPlaneUIUpgrade()
    {
        Vector3 vPos = tempPosSelectplane_upgrade;
        var canvasSelect = GameObject.Find("CanvasSelect");
        var heightCanvasSelect = canvasSelect.GetComponent<RectTransform>().rect.height;
        // Puts the plane's y at half the space left below it in the canvas, e.g. canvas height
        // 1920 and plane height 600 give y -660. It depends on an object named "CanvasSelect"
        // being found.
        vPos.y = -(heightCanvasSelect - selectplane_upgrade.rect.height) / 2;
        return vPos;
    }

    void AnimationGoToUIUpgrade(float timeDuration)
    {
        const Ease TYPE_EASE = Ease.InBack;

        RoadLight.SetActive(true);
        BarQuest_StarChest[0].DOAnchorPosX(_deltaA1.x, timeDuration).SetEase(TYPE_EASE);
        // The second stage starts only when the right quest bar finishes, so elements further in
        // start moving after the outer bars have left.
        BarQuest_StarChest[1].DOAnchorPosX(_deltaA2.x, timeDuration).SetEase(TYPE_EASE).OnComplete(() =>
        {
            //Animation instance
            spaceMiddle[0].DOAnchorPosX(_deltaB1.x, timeDuration);
            spaceMiddle[1].DOAnchorPosX(_deltaB2.x, timeDuration);
            selectplane_upgrade.DOLocalMove(GetNewPosSelectPlaneUIUpgrade(), timeDuration);
            BarMiddle_new.DOAnchorPosY(_deltaC.y, timeDuration);
            BarMiddle_new.transform.DOScale(_deltaScale, timeDuration);
            NewBottom_new.DOAnchorPosY(_newBottomNewPosition.y, timeDuration);
            SpaceButtonPlay.DOAnchorPosY(_spaceButtonPlayNewPosition.y, timeDuration);
        });
    }

    void AnimationGoToUIUpgradeInstantly()
    {
        RoadLight.SetActive(true);
        // Same end state as AnimationGoToUIUpgrade, applied without tweens.
        BarQuest_StarChest[0].anchoredPosition = _deltaA1;
        BarQuest_StarChest[1].anchoredPosition = _deltaA2;
        spaceMiddle[0].anchoredPosition = _deltaB1;
        spaceMiddle[1].anchoredPosition = _deltaB2;
        selectplane_upgrade.transform.localPosition = GetNewPosSelectPlaneUIUpgrade();
        BarMiddle_new.anchoredPosition = _deltaC;
        BarMiddle_new.transform.localScale = _deltaScale;
        NewBottom_new.anchoredPosition = _newBottomNewPosition;
        SpaceButtonPlay.anchoredPosition = _spaceButtonPlayNewPosition;
    }

    void AnimationReturnHome(float timeDuration)
    {
        const Ease TYPE_EASE = Ease.OutBack;

        selectplane_upgrade.DOAnchorPos(tempPosSelectplane_upgrade, timeDuration);
        BarMiddle_new.DOAnchorPos(tempPosBarMiddle, timeDuration);
        BarMiddle_new.transform.DOScale(tempScaleBarMiddle, timeDuration);
        // Spacer home positions are fixed at plus and minus 240 rather than read from the captured
        // state.
        spaceMiddle[0].DOAnchorPosX(-240f, timeDuration);
        // Runs the stages in reverse, so the quest bars return only after the middle elements
        // settle, and the road light turns off then.
        spaceMiddle[1].DOAnchorPosX(240f, timeDuration).OnComplete(() =>
        {
            BarQuest_StarChest[0].DOAnchorPos(tempQuest, timeDuration).SetEase(TYPE_EASE);
            // The right quest bar goes to the mirror of the left one's stored position.
            BarQuest_StarChest[1].DOAnchorPos(-tempQuest, timeDuration).SetEase(TYPE_EASE);
            RoadLight.SetActive(false);
        });
        NewBottom_new.DOAnchorPosY(tempPosNewBottom, timeDuration);
        SpaceButtonPlay.DOAnchorPosY(tempSpaceButtonPlay, timeDuration);
    }

    public void OnShowAnimationUIUpgrade()
    {
        SetObjectParentToUIUpgrade();

        var timeDuration = 0.0f;
        // Returning from gameplay snaps into place even if the menu-stack check would also pass.
        if (CheckReturnUIUpgradeFromGameplay())
        {
            AnimationGoToUIUpgradeInstantly();
        }
        else if (CheckGoUIUpgradeFromMenu())
        {
            // Only the menu entry path animates; the other paths pass 0, so the blockers below
            // clear almost at once.
            timeDuration = 0.5f;
            AnimationGoToUIUpgrade(timeDuration);
        }
        else
        {
            AnimationGoToUIUpgradeInstantly();
        }
        EnableWingmanButtons();
        StopZUIBackWhenAnimation(timeDuration);
        LockScreenWhenAnimation(timeDuration);
        DisableSpaceButton(timeDuration);
        planeName.SetActive(true);
        focusPlaneImage.enabled = false;
    }

    public void OnHideAnimationUIUpgrade()
    {
        // Parents are restored before the return tweens, so the elements animate back inside their
        // home hierarchy.
        SetObjectParentToDefault();
        
        var timeDuration = 0.0f;
        if (CheckReturnUIUpgradeFromGameplay())
        {
            timeDuration = 0.0f;
        }
        // This check runs after the gameplay check and wins when both pass, unlike in
        // OnShowAnimationUIUpgrade.
        if (CheckGoUIUpgradeFromMenu())
        {
            timeDuration = 0.5f;
        }
        AnimationReturnHome(timeDuration);
        DisableWingmanButtons();
        planeName.SetActive(false);
        focusPlaneImage.enabled = true;
        EnableSpaceButton();

        // After the layout is restored, the plane selector goes back to the saved plane and its
        // notify state is refreshed.
        StepBarSelectPlane.Instance.ReturnToSavePlane();
        StepBarSelectPlane.Instance.CheckNotify();
    }
}
