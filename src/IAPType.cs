/// <summary>
/// What an offer card sells.
/// </summary>
public enum IAPType
{
    AirCaft,
    StarterPack,
    Other
}
