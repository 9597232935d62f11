/// <summary>
/// The play modes of the mode popups: INFINITY is Assault (endless waves), INTERCEPT the boss.
/// </summary>
public enum PlayMode
{
    INFINITY,
    INTERCEPT
}
