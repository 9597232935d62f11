using BayatGames.SaveGamePro;
using UnityEngine;

public class ConvertDataUpgrade : MonoBehaviour
{
}

/// <summary>
/// Every getter drains the legacy PlayerPrefs entry on first read. If the new store has no value
/// yet, the old one is copied into it, then the PlayerPrefs key is deleted. Once a key has been
/// read, later reads come only from the new store.
/// </summary>
public static class ConvertPlayerPrefToSaveGame
{
    /// <summary>
    /// Set int value of key
    /// This function used for change from PlayerPref to SaveGame
    /// </summary>
    /// <param name="key">String key</param>
    /// <param name="value">Int value</param>
    /// <param name="antiHack">Is use antiHack system</param>
    public static void SetInt(string key, int value, bool antiHack = true)
    {
        // The stale legacy key is removed before writing, so a later Get cannot migrate an old
        // PlayerPrefs value over the new one.
        if (PlayerPrefs.HasKey(key))
            PlayerPrefs.DeleteKey(key);

        if (antiHack)
            AntiCheat.SetInt(key, value);
        else
            SaveGame.Save<int>(key, value);
    }

    /// <summary>
    /// Get int value of key
    /// This function used for change from PlayerPref to SaveGame
    /// </summary>
    /// <param name="key">String key</param>
    /// <param name="antiHack">Is use antiHack system</param>
    public static int GetInt(string key, bool antiHack = true)
    {
        if (PlayerPrefs.HasKey(key))
        {
            int data = PlayerPrefs.GetInt(key);
            // The copy is skipped when the new store already holds the key, so the new store wins.
            // The legacy value is still returned for this one call and then deleted.
            if (!SaveGame.Exists(key))
            {
                if (antiHack)
                    AntiCheat.SetInt(key, data);
                else
                    SaveGame.Save<int>(key, data);
            }

            PlayerPrefs.DeleteKey(key);
            return data;
        }
        else
        {
            // With antiHack on, the AntiCheat store is used even when the plain SaveGame key
            // exists. Reading with a different antiHack flag than the one used to write can return
            // the default instead.
            if (antiHack)
                return AntiCheat.GetInt(key, 0);

            // With antiHack off and no key anywhere, execution falls through to the final return.
            if (SaveGame.Exists(key))
                return SaveGame.Load<int>(key, 0);
        }

        return 0;
    }

    /// <summary>
    /// Get int value of key
    /// This function used for change from PlayerPref to SaveGame
    /// </summary>
    /// <param name="key">String key</param>
    /// <param name="defaultValue">default value</param>
    /// <param name="antiHack">Is use antiHack system</param>
    public static int GetInt(string key, int defaultValue, bool antiHack = true)
    {
        if (PlayerPrefs.HasKey(key))
        {
            int data = PlayerPrefs.GetInt(key);
            if (!SaveGame.Exists(key))
            {
                if (antiHack)
                    AntiCheat.SetInt(key, data);
                else
                    SaveGame.Save<int>(key, data);
            }

            PlayerPrefs.DeleteKey(key);
            return data;
        }
        else
        {
            if (antiHack)
                return AntiCheat.GetInt(key, defaultValue);

            if (SaveGame.Exists(key))
                return SaveGame.Load<int>(key, defaultValue);
        }

        return defaultValue;
    }

    /// <summary>
    /// Set float value of key
    /// This function used for change from PlayerPref to SaveGame
    /// </summary>
    /// <param name="key">String key</param>
    /// <param name="value">float value</param>
    public static void SetFloat(string key, float value)
    {
        // Float and string values always go to SaveGame directly and never take an antiHack path.
        if (PlayerPrefs.HasKey(key))
            PlayerPrefs.DeleteKey(key);

        SaveGame.Save<float>(key, value);
    }

    /// <summary>
    /// Get float value of key
    /// This function used for change from PlayerPref to SaveGame
    /// </summary>
    /// <param name="key">String key</param>
    public static float GetFloat(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            var data = PlayerPrefs.GetFloat(key);
            if (!SaveGame.Exists(key))
            {
                SaveGame.Save<float>(key, data);
            }

            PlayerPrefs.DeleteKey(key);
            return data;
        }
        else if (SaveGame.Exists(key))
            return SaveGame.Load<float>(key, 0f);

        return 0;
    }

    /// <summary>
    /// Get float value of key
    /// This function used for change from PlayerPref to SaveGame
    /// </summary>
    /// <param name="key">String key</param>
    /// <param name="defaultValue">defaultValue</param>
    public static float GetFloat(string key, float defaultValue)
    {
        if (PlayerPrefs.HasKey(key))
        {
            var data = PlayerPrefs.GetFloat(key);
            if (!SaveGame.Exists(key))
            {
                SaveGame.Save<float>(key, data);
            }

            PlayerPrefs.DeleteKey(key);
            return data;
        }
        else if (SaveGame.Exists(key))
            return SaveGame.Load<float>(key, defaultValue);

        return defaultValue;
    }

    /// <summary>
    /// Set string value of key
    /// This function used for change from PlayerPref to SaveGame
    /// </summary>
    /// <param name="key">String key</param>
    /// <param name="value">String value</param>
    public static void SetString(string key, string value)
    {
        if (PlayerPrefs.HasKey(key))
            PlayerPrefs.DeleteKey(key);

        SaveGame.Save<string>(key, value);
    }

    /// <summary>
    /// Get string value of key
    /// This function used for change from PlayerPref to SaveGame
    /// </summary>
    /// <param name="key">String key</param>
    public static string GetString(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            var data = PlayerPrefs.GetString(key);
            if (!SaveGame.Exists(key))
            {
                SaveGame.Save<string>(key, data);
            }

            PlayerPrefs.DeleteKey(key);
            return data;
        }
        else if (SaveGame.Exists(key))
            return SaveGame.Load<string>(key, string.Empty);

        return string.Empty;
    }

    /// <summary>
    /// Get string value of key
    /// This function used for change from PlayerPref to SaveGame
    /// </summary>
    /// <param name="key">String key</param>
    /// <param name="defaultValue">String defaultValue</param>
    public static string GetString(string key, string defaultValue)
    {
        if (PlayerPrefs.HasKey(key))
        {
            var data = PlayerPrefs.GetString(key);
            if (!SaveGame.Exists(key))
            {
                SaveGame.Save<string>(key, data);
            }

            PlayerPrefs.DeleteKey(key);
            return data;
        }
        else if (SaveGame.Exists(key))
            return SaveGame.Load<string>(key, defaultValue);

        return defaultValue;
    }

    public static bool HasKey(string key)
    {
        // This is true while a key is still in PlayerPrefs, before any getter has migrated it.
        return PlayerPrefs.HasKey(key) || SaveGame.Exists(key);
    }

    public static void DeleteKey(string key)
    {
        if (PlayerPrefs.HasKey(key))
            PlayerPrefs.DeleteKey(key);

        // Only the SaveGame store is cleared here. Values written through AntiCheat are not
        // touched by this call unless AntiCheat uses the same key in SaveGame.
        if (SaveGame.Exists(key))
            SaveGame.Delete(key);
        else
            Debug.Log("Save Game does not have key: " + key + " to delete");
    }
}
