/// <summary>
/// How a carousel's panels slide: along x, along y, or straight to a point.
/// </summary>
public enum ScrollType
{
    XAxis,
    YAxis,
    PointAxis
}
