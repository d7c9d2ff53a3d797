// Stand-in for the Unity engine (plain, see README): Debug, written to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        // Builds are debug builds unless the setting UNITY_DEBUG_BUILD says 0 or false.
        public static bool isDebugBuild
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("UNITY_DEBUG_BUILD");
                return v != "0" && !string.Equals(v, "false", StringComparison.OrdinalIgnoreCase);
            }
        }

        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// Context is ignored here; Unity highlights it in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        /// <summary>
        /// Unity pauses the editor; this stub only prints a line.
        /// </summary>
        public static void Break() { Write("", "Debug.Break"); }

        static void Write(string kind, object message)
        {
            Console.WriteLine(kind + (message == null ? "Null" : message.ToString()));
        }
    }
}
