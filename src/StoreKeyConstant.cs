/// <summary>
/// Holds string keys for the menu screen and for button actions, grouped by feature: the upgrade
/// UI, lucky boxes, the lucky wheel and purchases with in-game currency. Because they are const,
/// each value is copied into calling code at compile time, so changing one needs the callers
/// rebuilt and changes the string they emit.
/// </summary>
public class StoreKeyConstant
{
    public const string MENU_SCREEN                        = "Menu";
    public const string BUTTON_OPEN_SHOP_FROM_UPGRADE_UI   = "Open_Shop_From_UI_Upgrade";
    public const string BUTTON_UPGRADE_ITEM                = "Upgrade_Item";
    public const string BUTTON_POWER_UP                    = "Use_Power_Up";
    public const string BUTTON_BUY_POWER_UP_FROM_UPGRADE_UI = "Buy_PowerUp_From_UI_Upgrade";
    public const string BUTTON_SWITCH_PLANE                 = "Switch_Plane";
    public const string BUTTON_BUY_PLANE_FROM_UPGRADE_UI    = "Buy_Plane_From_UI_Upgrade";


    /// <summary>
    /// Lucky box actions: opening each box kind, watching an ad, and buying each box kind.
    /// </summary>
    public const string BUTTON_OPEN_NORMAL_BOX         = "Open_Lucky_Normal_Box";
    public const string BUTTON_OPEN_EPIC_BOX           = "Open_Lucky_Epic_Box";
    public const string BUTTON_OPEN_WATCH_ADS_LUCKY_BOX  = "Open_Watch_Video_Lucky_Box";
    public const string BUTTON_BUY_LUCKY_BOX_NORMAL    = "Buy_Lucky_Normal_Box";
    public const string BUTTON_BUY_LUCKY_BOX_EPIC      = "Buy_Lucky_Epic_Box";

    public const string BUTTON_SWITCH_RUN_WHEEL_AUTO = "Use_Switch_Run_Lucky_Wheel_Auto";
    public const string BUTTON_OPEN_LUCKY_WHEEL      = "Open_Lucky_Wheel";
    public const string BUTTON_OPEN_WATCH_ADS_LUCKY_WHEEL  = "Open_Watch_Ads_Lucky_Wheel";
    public const string BUTTON_BUY_LUCKY_WHEEL       = "Buy_Lucky_Wheel";

    /// <summary>
    /// Purchases paid with stars or gems.
    /// </summary>
    public const string BUTTON_BUY_NORMAL_BOX_BY_STAR  = "Buy_Normal_Box_By_Star";
    public const string BUTTON_BUY_EPIC_BOX_BY_GEM = "Buy_Epic_Box_By_Gem";
    public const string BUTTON_BUY_LUCKY_WHEEL_BY_STAR = "Buy_Lucky_Wheel_By_Star";
}
