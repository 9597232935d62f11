namespace Elite.Data
{
    /// <summary>
    /// The aircraft, saved as numbers: the order matters. The sheets hold four more kinds past Osprey, not yet flown.
    /// </summary>
    public enum AirCraftKind
    {
        F38Lighting,
        GrummanF4FWildcat,
        GrummanF6FHellcat,
        F100,
        Xp55,
        Osprey
    }
}
