/// <summary>
/// What a countdown does when it runs out.
/// </summary>
public enum ActionTimeOver
{
    Hidden,
    EventOver,
    ChangeToSomethingElse,
    Nothing
}
