// Stand-in for the Unity engine (plain, see README): Resources and TextAsset. Text assets are read
// from the Resources folder of the built player (the game's 002_Serializer/Resources, copied there);
// art is not in the tree, so anything else loads as null.
using System;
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

    public static class Resources
    {
        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string folder = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(folder)) return null;
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            return file == null ? null : Read(file);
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
            string folder = Path.Combine(Root, path);
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f).Select(f => (T)(Object)Read(f)).ToArray();
        }

        static TextAsset Read(string file) { return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)); }
    }
}
