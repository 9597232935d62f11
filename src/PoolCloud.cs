using ZenveZa;

/// <summary>
/// The clouds of a level; onStop is set when a boss plane arrives.
/// </summary>
public class PoolCloud : SgkSingleton<PoolCloud>
{
    public bool onStop;
}
