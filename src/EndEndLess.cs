/// <summary>
/// The endless (Assault) run in progress.
/// </summary>
public static class EndEndLess
{
    public static int currentWave;
    public static int waveCleared;
}
