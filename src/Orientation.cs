/// <summary>
/// How the offer wall lays out its app bars and mission rows.
/// </summary>
public enum Orientation
{
    Horizontal,
    Vertical
}
