using Elite.Data;
using UnityEngine;
using ZenveZa;

/// <summary>
/// The lucky boxes of the Supplies screen: opening a box pays its lucky box row at once; box
/// tickets are spent to open and bought with gems.
/// </summary>
public class TimerLuckyBoxInterface : SgkSingleton<TimerLuckyBoxInterface>
{
    public FreeGiftTab freeGiftTab;
    public Popup panelRewardLuckyBox;

    public void ActiveNormalBox()
    {
        OpenBox(BoxType.NormalBox);
        freeGiftTab.ActiveNormalBox();
    }

    public void ActiveEpicBox()
    {
        OpenBox(BoxType.EpicBox);
        freeGiftTab.ActiveEpicBox();
    }

    public void OnClickNormalBox()
    {
        OpenWithTicket(BoxType.NormalBox);
    }

    public void OnClickEpicBox()
    {
        OpenWithTicket(BoxType.EpicBox);
    }

    public void OnClickBuyNormalBoxByGems()
    {
        BuyWithGems(BoxType.NormalBox);
    }

    public void OnClickBuyEpicBoxByGems()
    {
        BuyWithGems(BoxType.EpicBox);
    }

    /// <summary>
    /// Without a ticket of the box, nothing happens.
    /// </summary>
    private void OpenWithTicket(BoxType type)
    {
        GameUnit unit = GameUnit.Instance;
        int tickets = type == BoxType.NormalBox ? unit.NormalBoxTicketNumber : unit.EpicBoxTicketNumber;
        if (tickets <= 0)
        {
            return;
        }
        if (type == BoxType.NormalBox)
        {
            unit.SetNormalBoxAfter(tickets - 1);
        }
        else
        {
            unit.SetEpicBoxAfter(tickets - 1);
        }
        LuckyBoxRewardUI.keyOpenLuckyBox = (int)type;
        OpenBox(type);
        ZUIManager.Instance.OpenPopup(panelRewardLuckyBox);
    }

    /// <summary>
    /// Without the gems of the price, nothing is bought.
    /// </summary>
    private static void BuyWithGems(BoxType type)
    {
        SupplyFreeGiftChestSheet prices = SupplyFreeGiftChestSheet.Get(0);
        int price = type == BoxType.NormalBox ? prices.gemToBuyNormalBox : prices.gemToBuyEpicBox;
        if (GameUnit.Instance.GemNumber < price)
        {
            return;
        }
        GameUnit.Instance.MinusGem(price);
        if (type == BoxType.NormalBox)
        {
            GameUnit.Instance.AddNormalBox(1);
            PoolTicketUI.Instance.SpawnTicketNormalBox();
        }
        else
        {
            GameUnit.Instance.AddEpicBox(1);
            PoolTicketUI.Instance.SpawnTicketEpicBox();
        }
    }

    /// <summary>
    /// Gold, gems and modules within the row's ranges; spin tickets and each aircraft's and
    /// wingman's parts when their chance comes up.
    /// </summary>
    private static void OpenBox(BoxType type)
    {
        LuckyBoxSheet box = LuckyBoxSheet.Get((int)type);
        GameUnit unit = GameUnit.Instance;
        unit.AddStar(Random.Range(box.minGold, box.maxGold + 1));
        unit.AddGem(Random.Range(box.minGem, box.maxGem + 1));
        unit.AddModule(Random.Range(box.minModule, box.maxModule + 1));
        if (Helper.IsLucky(box.percentageTicket))
        {
            unit.AddSpinTicket(Random.Range(box.minTicket, box.maxTicket + 1));
        }
        for (int i = 0; i < box.percentageCraftAircraftX.Length; i++)
        {
            AirCraftInfo air = AirCraftHandler.Instance.GetAirCraft((AirCraftKind)i);
            WingmanInfo wingman = AirCraftHandler.Instance.GetWingmanInfo((AirCraftKind)i);
            if (Helper.IsLucky(box.percentageCraftAircraftX[i]))
            {
                air.currentCraft += Random.Range(box.minCraftAircraftX[i], box.maxCraftAircraftX[i] + 1);
            }
            if (Helper.IsLucky(box.percentageCraftWingmanX[i]))
            {
                wingman.currentWingmanCraft += Random.Range(box.minCraftWingmanX[i], box.maxCraftWingmanX[i] + 1);
            }
            AirCraftHandler.SaveAircraftAndWingman(i, air, wingman.isUnlock, wingman.currentWingmanCraft);
        }
    }
}
