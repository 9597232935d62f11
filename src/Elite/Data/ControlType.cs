namespace Elite.Data
{
    /// <summary>
    /// How the plane follows the finger. Legacy is the name the controller reads for Direct.
    /// </summary>
    public enum ControlType
    {
        Direct,
        Relative,
        Legacy = Direct
    }
}
