// Stand-in for UnityEngine.SystemInfo: the device's identifier is a setting (the host and tests may
// set it), by default one fixed id.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "5f0c3a9e2b7d4e6a8c1f0b3d5e7a9c2e";
    }
}
