using System.Collections.Generic;
using Elite.Data;
using NewUI;
using UnityEngine;
using UnityEngine.UI;
using ZenveZa;

/// <summary>
/// The plane list of the upgrade screen and the chosen plane's upgrade board.
/// </summary>
public class StepBarSelectPlane : SgkSingleton<StepBarSelectPlane>
{
    /// <summary>
    /// Set while the player tries a plane not yet owned.
    /// </summary>
    public static bool isTryPlayGame;

    /// <summary>
    /// The cards, in AirCraftKind order.
    /// </summary>
    public List<AircraftItem> listAircraftItem;

    public List<StepBarUpgrade> listStepBatUpgrade;

    public ScrollRect scrollPlanes;

    /// <summary>
    /// Covers the board while the plane looked at is locked.
    /// </summary>
    public GameObject lockPlane;

    /// <summary>
    /// Shows while a bar of the plane in use can be paid now.
    /// </summary>
    public GameObject notify;

    /// <summary>
    /// The plane in use.
    /// </summary>
    public int ValueIdPlane { get; set; }

    protected override void Awake()
    {
        base.Awake();
        ValueIdPlane = ClientDataCache.KeySavePlane;
    }

    /// <summary>
    /// Brings the card at that height into view.
    /// </summary>
    public void ScrollTo(float y)
    {
        RectTransform content = scrollPlanes.content;
        content.anchoredPosition = new Vector2(content.anchoredPosition.x, -y);
    }

    public void OpenPlane(int kind)
    {
        UpdateBoardPlane();
        ChangeStatePlaneUI(kind);
        UpgradeSystem.Instance.ButtonWingmanStatus(kind, !AirCraftHandler.Instance.GetWingmanInfo((AirCraftKind)kind).isUnlock);
    }

    public void UpdateBoardPlane()
    {
        foreach (StepBarUpgrade bar in listStepBatUpgrade)
        {
            bar.ChangeUI();
            bar.ChangeTextPricePayUpgrade();
        }
    }

    public void ChangeStatePlaneUI(int kind)
    {
        lockPlane.SetActive(!AirCraftHandler.Instance.GetAirCraft((AirCraftKind)kind).isUnlocked);
    }

    /// <summary>
    /// Selects a plane's card, -1 the plane in use.
    /// </summary>
    public void OpenSelectPlane(int index)
    {
        if (index < 0)
        {
            index = ValueIdPlane;
        }
        listAircraftItem[index].SetSelected(true);
    }

    /// <summary>
    /// The plane in use is chosen again, so the one last looked at does not stay chosen.
    /// </summary>
    public void ReturnToSavePlane()
    {
        if ((int)AirCraftHandler.Instance.GetChoosingAirCraft() != ValueIdPlane)
        {
            listAircraftItem[ValueIdPlane].SetSelected(true);
        }
    }

    public void CheckNotify()
    {
        notify.SetActive(listStepBatUpgrade.Exists(bar => bar.CanPay((AirCraftKind)ValueIdPlane)));
    }
}
