// Stand-in for the Unity engine (a remote-config service: plain, see README): RemoteSettings. No
// server answers, so no key has a value and each read returns the default the caller gives.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public static bool HasKey(string key) { return false; }
        public static string GetString(string key, string defaultValue) { return defaultValue; }
        public static bool GetBool(string key, bool defaultValue) { return defaultValue; }
    }
}
