/// <summary>
/// Empty persistent singleton component that adds no members of its own.
/// </summary>
public class GameItemReceiver : PersistentSingleton<GameItemReceiver>
{

}
