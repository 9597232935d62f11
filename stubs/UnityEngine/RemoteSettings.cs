// Stand-in for UnityEngine.RemoteSettings: there is no remote server, so every getter answers the
// default it is asked with and Updated never fires by itself.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static int GetInt(string key, int defaultValue = 0) => defaultValue;
        public static bool GetBool(string key, bool defaultValue = false) => defaultValue;

        internal static void Clear() => Updated = null;
    }
}
