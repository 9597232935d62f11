using BayatGames.SaveGamePro;

/// <summary>
/// Ints kept in SaveGame under their own key together with a check value, so SaveGame.Exists
/// answers for them. A value whose check does not match (edited, or saved another way) reads as
/// the default.
/// </summary>
public static class AntiCheat
{
    const int CHECK_SALT = 0x5f3a91c7;

    static int Check(int value)
    {
        return unchecked(value * 16777619 ^ CHECK_SALT);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        if (!SaveGame.Exists(key))
            return defaultValue;

        string[] saved = SaveGame.Load<string>(key, string.Empty).Split(':');
        int value, check;
        if (saved.Length == 2 && int.TryParse(saved[0], out value) && int.TryParse(saved[1], out check) && check == Check(value))
            return value;

        return defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        SaveGame.Save<string>(key, value + ":" + Check(value));
    }
}
