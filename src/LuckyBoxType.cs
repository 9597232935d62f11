/// <summary>
/// What a lucky box entry gives, in the order of the lucky box sheet's columns.
/// </summary>
public enum LuckyBoxType
{
    Gold,
    Gem,
    Module,
    SpinTicket,
    AircraftCraft,
    WingmanCraft
}
