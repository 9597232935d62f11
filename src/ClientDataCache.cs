/*
 * A static class of typed settings, each a property that reads and writes one value through
 * ConvertPlayerPrefToSaveGame. The helpers below take their key from the calling member's name, so
 * most properties need no key string of their own. The per-level results and the timed-offer times
 * build their keys from arguments instead. Because keys come from names, renaming a member moves
 * its value to a new key and leaves the old one behind.
 */
using System.Runtime.CompilerServices;

/// <summary>
/// The typed store behind the game's settings. Each value persists through
/// ConvertPlayerPrefToSaveGame under a key named after its member, so a value an older version left
/// in PlayerPrefs is moved over on first read.
/// </summary>
public static class ClientDataCache
{
    /// <summary>
    /// Filled with level, then mode: level 5 at hard (mode 1) becomes "LevelStarCount_5_1".
    /// </summary>
    const string KEY_LEVEL_STAR_COUNT = "LevelStarCount_{0}_{1}";
    /// <summary>
    /// Needed because LastDaySaleGem keeps its value under this key rather than under its own name.
    /// </summary>
    const string KEY_DAY_SALE_GEM = "DaySaleGem";

    /// <summary>
    /// With no argument, the compiler passes the caller's name: the AssaultACChosen getter reads
    /// key "AssaultACChosen".
    /// </summary>
    static int GetInt([CallerMemberName] string key = null) => ConvertPlayerPrefToSaveGame.GetInt(key);
    /// <summary>
    /// The value comes first so that the key can be the optional last parameter; the setter then
    /// writes the same key its getter reads.
    /// </summary>
    static void SetInt(int value, [CallerMemberName] string key = null) => ConvertPlayerPrefToSaveGame.SetInt(key, value);
    static string GetString([CallerMemberName] string key = null) => ConvertPlayerPrefToSaveGame.GetString(key);
    static void SetString(string value, [CallerMemberName] string key = null) => ConvertPlayerPrefToSaveGame.SetString(key, value);

    #region Play modes

    /// <summary>Mask of the mode's four aircraft slots already played today (1111 = all).</summary>
    public static int AssaultACChosen { get => GetInt(); set => SetInt(value); }
    /// <summary>The two rolled aircraft of the day as tens and units.</summary>
    public static int AssaultRandomAC { get => GetInt(); set => SetInt(value); }
    public static int AssaultWaveCleared { get => GetInt(); set => SetInt(value); }
    public static int BossACChosen { get => GetInt(); set => SetInt(value); }
    public static int BossRandomAC { get => GetInt(); set => SetInt(value); }
    public static int BossDamageDealt { get => GetInt(); set => SetInt(value); }

    #endregion

    #region Levels

    public static int LevelHighestNormalMode { get => GetInt(); set => SetInt(value); }
    public static int LevelHighestHardMode { get => GetInt(); set => SetInt(value); }
    public static int LevelHighestCrazyMode { get => GetInt(); set => SetInt(value); }
    public static int OpenLevelNormal { get => GetInt(); set => SetInt(value); }
    public static int OpenLevelHard { get => GetInt(); set => SetInt(value); }
    public static int OpenLevelCrazy { get => GetInt(); set => SetInt(value); }
    /// <summary>
    /// Stored under the literal key "LevelStarCountConst", apart from the per-level keys that
    /// GetLevelStarCountXY formats.
    /// </summary>
    public static int LevelStarCountConst { get => GetInt(); set => SetInt(value); }

    /// <summary>The result code of a level at a difficulty (0 normal, 1 hard, 2 crazy): 0 none, 111 every challenge.</summary>
    public static int GetLevelStarCountXY(int level, int mode) => ConvertPlayerPrefToSaveGame.GetInt(string.Format(KEY_LEVEL_STAR_COUNT, level, mode));
    /// <summary>
    /// Uses the same format as the getter, so a result set for a level and mode is read back under
    /// the same key.
    /// </summary>
    public static void SetLevelStarCountXY(int level, int mode, int value) => ConvertPlayerPrefToSaveGame.SetInt(string.Format(KEY_LEVEL_STAR_COUNT, level, mode), value);

    #endregion

    #region Player

    public static int KeySavePlane { get => GetInt(); set => SetInt(value); }
    public static int TotalStarRemaining { get => GetInt(); set => SetInt(value); }
    public static int First_Time_Free_Gems { get => GetInt(); set => SetInt(value); }
    public static int Menu_AdvancedUpgrade_First_Time { get => GetInt(); set => SetInt(value); }
    public static int InitFirstQuest { get => GetInt(); set => SetInt(value); }
    public static string QuestLastTime { get => GetString(); set => SetString(value); }
    public static string LastDateTimeInGame { get => GetString(); set => SetString(value); }

    /// <summary>True while the achievement tutorial has not run; asking starts it, so it answers true once.</summary>
    public static bool FirstAchievementTut()
    {
        // Inside a method the caller name is the method's own, so this flag lives under key
        // "FirstAchievementTut".
        bool first = GetInt() == 0;
        // Writing 1 makes every later call read a nonzero value and return false.
        if (first) SetInt(1);
        return first;
    }

    #endregion

    #region Shop

    public static int CheckRemoveAds { get => GetInt(); set => SetInt(value); }
    public static int CheckRemoveIronAds { get => GetInt(); set => SetInt(value); }
    public static int CheckBuyStarterPack { get => GetInt(); set => SetInt(value); }
    public static int CheckOpenPopUpStarterPack { get => GetInt(); set => SetInt(value); }
    public static int CheckButtonStarterPack { get => GetInt(); set => SetInt(value); }
    public static int CheckButtonSupperStarterPack { get => GetInt(); set => SetInt(value); }
    public static int Day { get => GetInt(); set => SetInt(value); }
    public static int RandomPack { get => GetInt(); set => SetInt(value); }
    public static string LastDateTime { get => GetString(); set => SetString(value); }
    public static string DateTimeOpenStarterPack { get => GetString(); set => SetString(value); }
    public static string ResetTimeStarterPack { get => GetString(); set => SetString(value); }
    /// <summary>
    /// Passes the key explicitly, overriding the caller name, so the value lives under "DaySaleGem"
    /// and not "LastDaySaleGem".
    /// </summary>
    public static string LastDaySaleGem { get => GetString(KEY_DAY_SALE_GEM); set => SetString(value, KEY_DAY_SALE_GEM); }

    /// <summary>The start time of a timed offer or event, kept under its own id.</summary>
    public static string GetLastTimeWithId(string id) => ConvertPlayerPrefToSaveGame.GetString(id);
    /// <summary>
    /// The id is used as the key with no prefix, so an id equal to another member's name would
    /// share that member's value.
    /// </summary>
    public static void SetLastTimeWithId(string id, string value) => ConvertPlayerPrefToSaveGame.SetString(id, value);

    #endregion

    #region Free gift

    /// <summary>
    /// Held as an int; BoxType gives the numbers for its normal and epic boxes.
    /// </summary>
    public static int FreeGift_Box_Type { get => GetInt(); set => SetInt(value); }
    public static int FreeGift_Reward_Ads_Count_GemGold_Left { get => GetInt(); set => SetInt(value); }
    public static int FreeGift_Reward_Ads_Count_NormalBox_Left { get => GetInt(); set => SetInt(value); }
    public static int FreeGift_Reward_Ads_Count_EpicBox_Left { get => GetInt(); set => SetInt(value); }
    public static int FreeGift_Reward_Ads_Count_NormalBox_Seen { get => GetInt(); set => SetInt(value); }
    public static int FreeGift_Reward_Ads_Count_EpicBox_Seen { get => GetInt(); set => SetInt(value); }
    /// <summary>
    /// Kept as a string like the other times here; readers must parse it themselves.
    /// </summary>
    public static string FreeGift_WatchAds_Time { get => GetString(); set => SetString(value); }

    #endregion
}
