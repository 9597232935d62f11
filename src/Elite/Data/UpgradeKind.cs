namespace Elite.Data
{
    /// <summary>
    /// The three plane upgrades, saved as numbers: the order matters.
    /// </summary>
    public enum UpgradeKind
    {
        BulletDamage,
        Fuel,
        Wingman
    }
}
