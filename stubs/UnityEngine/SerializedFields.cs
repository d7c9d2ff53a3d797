// Stand-in for the Unity engine (plain, see README): the engine's rules for which fields it
// serializes, shared by JsonUtility and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Public or [SerializeField] fields, not static, const, readonly or [NonSerialized], of a
        // type the engine serializes.
        internal static IEnumerable<FieldInfo> Of(Type type)
        {
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && (t.Assembly != typeof(Object).Assembly || t.IsValueType); t = t.BaseType)
                fields.InsertRange(0, t.GetFields(Instance).Where(f =>
                    (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && IsSerializable(f.FieldType)));
            return fields;
        }

        internal static bool IsSerializable(Type t)
        {
            // An array of arrays or lists passes here, and so does a list of them, unlike Unity's
            // serializer, which skips such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            // Every struct of the engine's assembly counts here, while Unity serializes only some
            // of its own types, such as vectors, colours, rects and quaternions.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.Assembly == typeof(Object).Assembly && t.IsValueType
                || !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        // As the engine's serializer leaves them: no serialized string, array, list or serializable class is null.
        internal static object WithDefaults(object obj, int depth = 0)
        {
            if (depth > 7) return obj;
            foreach (FieldInfo f in Of(obj.GetType()))
            {
                if (f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsValueType) continue;
                f.SetValue(obj, f.FieldType == typeof(string) ? "" : f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : WithDefaults(New(f.FieldType), depth + 1));
            }
            return obj;
        }

        // Engine components keep all their state; the game's keep what the engine would serialize.
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t.Assembly != typeof(Object).Assembly) continue;
                foreach (FieldInfo f in t.GetFields(Instance))
                    if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(to, Copy(f.GetValue(from), map));
            }
            if (from is Behaviour) typeof(Behaviour).GetField("m_Enabled", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(to, ((Behaviour)from).enabled);
            foreach (FieldInfo f in Of(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string) return value;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(Copy(item, map));
                return list;
            }
            if (t.Assembly == typeof(Object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)) return value;
            object clone = New(t);
            foreach (FieldInfo f in Of(t)) f.SetValue(clone, Copy(f.GetValue(value), map));
            return clone;
        }

        // As the engine makes a serialized object: through its parameterless constructor, else with none run.
        static object New(Type t)
        {
            return t.IsValueType || t.GetConstructor(Instance & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
