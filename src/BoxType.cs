/// <summary>
/// The lucky boxes, saved as numbers.
/// </summary>
public enum BoxType
{
    NormalBox = 0,
    EpicBox = 1
}
