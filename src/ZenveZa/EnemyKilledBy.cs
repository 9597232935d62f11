namespace ZenveZa
{
    /// <summary>
    /// Who ended an enemy; inspector events pass it as an int.
    /// </summary>
    public enum EnemyKilledBy
    {
        Player = 0,
        DeadZone = 1
    }
}
