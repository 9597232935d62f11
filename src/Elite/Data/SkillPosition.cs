namespace Elite.Data
{
    /// <summary>
    /// The side of the screen the skill button stands on.
    /// </summary>
    public enum SkillPosition
    {
        Left,
        Right
    }
}
