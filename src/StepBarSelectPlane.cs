using ZenveZa;

public class StepBarSelectPlane : SgkSingleton<StepBarSelectPlane>
{
    /// <summary>
    /// Set while the player tries a plane not yet owned.
    /// </summary>
    public static bool isTryPlayGame;
}
