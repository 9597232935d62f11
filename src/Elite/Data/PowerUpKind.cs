namespace Elite.Data
{
    /// <summary>
    /// The power-ups, in the order of PowerUpHandler's keys.
    /// </summary>
    public enum PowerUpKind
    {
        Magnetic,
        HP,
        DoubleStar,
        Booters
    }
}
