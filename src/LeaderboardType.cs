/// <summary>
/// The kind of board a list shows.
/// </summary>
public enum LeaderboardType
{
    Normal
}
