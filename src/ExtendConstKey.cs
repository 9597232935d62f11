/// <summary>
/// Keys shared by the reward items.
/// </summary>
public static class ExtendConstKey
{
    public enum RewardType
    {
        Stars,
        Gems,
        NormalBox,
        EpicBox,
        SpinTicket,
        Modules
    }
}
