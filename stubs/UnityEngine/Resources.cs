// Stand-in for the Unity engine (plain, see README): Resources and TextAsset. Text assets are read
// from the Resources folder of the built player (the game's 002_Serializer/Resources, copied there).
// Prefabs are engine content: whoever plays the engine's part puts them into the AssetStore (the
// stand-in's own, not an engine API) under their paths. Art is not in the tree: a sprite, texture,
// material or font loads as a blank one. Anything else missing loads as null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    /// <summary>The assets of the build under their Resources paths; the stand-in's own, not an engine API.</summary>
    public static class AssetStore
    {
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        /// <summary>
        /// Holds the asset under the path (with none, an asset only a serialized field refers to).
        /// A prefab leaves the scene: nothing more reaches it, and it is active, as a prefab is;
        /// build it inactive so that nothing wakes before.
        /// </summary>
        public static void Put(string path, Object asset)
        {
            GameObject prefab = asset as GameObject ?? (asset as Component)?.gameObject;
            if (prefab != null) prefab.MakeAsset();
            if (path != null) s_Assets[path] = asset;
        }
    }

    public static class Resources
    {
        static readonly Type[] s_Art = { typeof(Sprite), typeof(Texture), typeof(Material), typeof(Font) };

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object held;
            if (AssetStore.s_Assets.TryGetValue(path, out held) && systemTypeInstance.IsInstanceOfType(held)) return held;
            string folder = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            if (file != null) return Read(file);
            return s_Art.Any(t => t.IsAssignableFrom(systemTypeInstance)) ? GetBuiltinResource(systemTypeInstance, path) : null;
        }

        // The engine's own assets (e.g. the Arial font): a blank one of the asked type.
        public static Object GetBuiltinResource(Type type, string path)
        {
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = Path.GetFileNameWithoutExtension(path);
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            IEnumerable<T> held = AssetStore.s_Assets.Where(a => a.Key.StartsWith(path + "/")).OrderBy(a => a.Key).Select(a => a.Value).OfType<T>();
            string folder = Path.Combine(Root, path);
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(folder)) return held.ToArray();
            return held.Concat(Directory.GetFiles(folder).OrderBy(f => f).Select(f => (T)(Object)Read(f))).ToArray();
        }

        static TextAsset Read(string file) { return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)); }
    }
}
