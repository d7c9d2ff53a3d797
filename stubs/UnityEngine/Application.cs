// Stand-in for the Unity engine (plain, see README): Application and SystemInfo. What a device
// would tell comes from settings (environment variables), with plain defaults.
using System;
using System.IO;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, tvOS = 31
    }

    public enum SystemLanguage
    {
        Arabic, Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Hungarian,
        Indonesian, Italian, Japanese, Korean, Norwegian, Polish, Portuguese, Russian, Spanish,
        Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    internal static class Settings
    {
        internal static string Get(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        internal static T GetEnum<T>(string name, T fallback) where T : struct
        {
            T value;
            return Enum.TryParse(Get(name, fallback.ToString()), true, out value) ? value : fallback;
        }

        internal static string Folder(string name, string fallback)
        {
            string path = Get(name, fallback);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Settings.GetEnum("UNITY_PLATFORM", RuntimePlatform.OSXPlayer); } }

        public static bool isEditor
        {
            get { RuntimePlatform p = platform; return p == RuntimePlatform.OSXEditor || p == RuntimePlatform.WindowsEditor || p == RuntimePlatform.LinuxEditor; }
        }

        /// <summary>
        /// Fixed at true, even when the platform setting names an editor, whereas Unity gives false
        /// in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static SystemLanguage systemLanguage { get { return Settings.GetEnum("UNITY_SYSTEM_LANGUAGE", SystemLanguage.English); } }

        // The folder of the built player: the game's Resources and StreamingAssets are copied there.
        public static string dataPath { get { return Settings.Get("UNITY_DATA_PATH", AppContext.BaseDirectory); } }

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static string persistentDataPath
        {
            get { return Settings.Folder("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Serializer")); }
        }

        public static string temporaryCachePath
        {
            get { return Settings.Folder("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(Path.GetTempPath(), "Serializer")); }
        }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Only logs in this stub, whereas Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        public static void Quit() { PlayerLoop.RequestQuit(); }
    }

    public static class SystemInfo
    {
        public static GraphicsDeviceType graphicsDeviceType { get { return Settings.GetEnum("UNITY_GRAPHICS_DEVICE", GraphicsDeviceType.Metal); } }
        public static string deviceModel { get { return Settings.Get("UNITY_DEVICE_MODEL", Environment.MachineName); } }
        public static string deviceUniqueIdentifier { get { return Settings.Get("UNITY_DEVICE_ID", Environment.MachineName + "-" + Environment.UserName); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int processorFrequency { get { return int.Parse(Settings.Get("UNITY_PROCESSOR_FREQUENCY", "2000")); } }
        /// <summary>
        /// Memory the .NET garbage collector may use, in megabytes, rather than the device memory
        /// Unity reports.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }
}
