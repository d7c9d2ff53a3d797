// Stand-in for the Unity engine (plain, see README): assets and engine services that hold no scene
// objects: ScriptableObject, AudioClip, AssetBundle, WWW, the Android bridge, quality settings,
// layers, gizmos and the clipboard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class ScriptableObject : Object
    {
        // As the engine: the new instance gets Awake, then OnEnable.
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T instance = (T)SerializedFields.WithDefaults(Activator.CreateInstance(typeof(T), true));
            foreach (string message in new[] { "Awake", "OnEnable" })
                PlayerLoop.FindMessage(typeof(T), message, 0)?.Invoke(instance, null);
            return instance;
        }
    }

    public sealed class AudioClip : Object { }

    // No bundle ships with the game: none loads.
    public sealed class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path) { return null; }
        public bool Contains(string name) { return false; }
        public T LoadAsset<T>(string name) where T : Object { return null; }
    }

    public sealed class WWW
    {
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }

    // The Java side of an Android device on which no other app is installed (a device: plain): calls
    // do nothing; an object-typed answer is a stand-in object, another package's launch intent is
    // null, and any other answer is the default.
    public class AndroidJavaObject
    {
        public T Call<T>(string methodName, params object[] args) { return methodName == "getLaunchIntentForPackage" ? default(T) : Answer<T>(); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(); }
        protected static T Answer<T>() { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(); }
    }

    public static class QualitySettings
    {
        static int s_Level = 3;
        public static int GetQualityLevel() { return s_Level; }
        public static void IncreaseLevel() { s_Level = Math.Min(s_Level + 1, 5); }
        public static void DecreaseLevel() { s_Level = Math.Max(s_Level - 1, 0); }
    }

    public struct LayerMask
    {
        // The engine's layers; the project's own layers (its settings are not in the tree) take
        // the user slots from 8 on, in the order they are first asked for.
        static readonly List<string> s_Layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            if (!s_Layers.Contains(layerName) && s_Layers.Count < 32) s_Layers.Add(layerName);
            return s_Layers.IndexOf(layerName);
        }
    }

    // Draws in the editor's scene view only: nothing here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawGUITexture(Rect screenRect, Texture texture) { }
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
