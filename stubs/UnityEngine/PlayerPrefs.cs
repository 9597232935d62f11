// Stand-in for UnityEngine.PlayerPrefs: the keys live in playerprefs.json in
// Application.persistentDataPath, written on every change.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static JObject prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static JObject Prefs
        {
            get
            {
                if (prefs == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    prefs = File.Exists(loadedFrom) ? (JObject)JsonUtility.Parse(File.ReadAllText(loadedFrom)) : new JObject();
                }
                return prefs;
            }
        }

        internal static void Unload() => prefs = null;

        static void Set(string key, JToken value)
        {
            Prefs[key] = value;
            // Each change is written to the file at once. Unity keeps changes in memory until Save
            // is called or the application quits.
            Save();
        }

        static T Get<T>(string key, JTokenType type, T defaultValue) =>
            Prefs.TryGetValue(key, out JToken token) && token.Type == type ? token.Value<T>() : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, JTokenType.Integer, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, JTokenType.Float, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, JTokenType.String, defaultValue);
        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Prefs.Remove(key)) Save();
        }

        public static void Save() => File.WriteAllText(FilePath, Prefs.ToString(Formatting.None));
    }
}
