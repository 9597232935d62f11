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
        GameUnit unit = GameUnit.Instance;
        if (unit.NormalBoxTicketNumber <= 0)
        {
            return;
        }
        unit.SetNormalBoxAfter(unit.NormalBoxTicketNumber - 1);
        LuckyBoxRewardUI.keyOpenLuckyBox = 0;
        OpenBox(BoxType.NormalBox);
        ZUIManager.Instance.OpenPopup(panelRewardLuckyBox);
    }

    public void OnClickEpicBox()
    {
        GameUnit unit = GameUnit.Instance;
        if (unit.EpicBoxTicketNumber <= 0)
        {
            return;
        }
        unit.SetEpicBoxAfter(unit.EpicBoxTicketNumber - 1);
        LuckyBoxRewardUI.keyOpenLuckyBox = 1;
        OpenBox(BoxType.EpicBox);
        ZUIManager.Instance.OpenPopup(panelRewardLuckyBox);
    }

    public void OnClickBuyNormalBoxByGems()
    {
        int price = SupplyFreeGiftChestSheet.Get(0).gemToBuyNormalBox;
        if (GameUnit.Instance.GemNumber < price)
        {
            return;
        }
        GameUnit.Instance.MinusGem(price);
        GameUnit.Instance.AddNormalBox(1);
        PoolTicketUI.Instance.SpawnTicketNormalBox();
    }

    public void OnClickBuyEpicBoxByGems()
    {
        int price = SupplyFreeGiftChestSheet.Get(0).gemToBuyEpicBox;
        if (GameUnit.Instance.GemNumber < price)
        {
            return;
        }
        GameUnit.Instance.MinusGem(price);
        GameUnit.Instance.AddEpicBox(1);
        PoolTicketUI.Instance.SpawnTicketEpicBox();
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
