// Stand-in for the Unity engine (plain, see README): GameObject, its components and activation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Scene m_Scene;
        Transform m_Transform;
        bool m_ActiveSelf = true;

        /// <summary>
        /// This stub accepts any string as a tag; Unity throws when a tag not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// This stub keeps any int; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Scene = SceneManager.GetActiveScene();
            PlayerLoop.Register(this);
            m_Transform = (Transform)AddComponent(components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform));
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        GameObject(bool bare) { }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public Scene scene { get { return transform.root.gameObject.m_Scene; } }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return !m_Destroyed && m_ActiveSelf && (m_Transform == null || m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        // A prefab: out of every scene, so no message reaches it; active, as the asset is.
        internal void MakeAsset()
        {
            PlayerLoop.Unregister(this);
            MarkActive();
        }

        // Active without waking: the caller sends Awake and OnEnable.
        internal void MarkActive() { m_ActiveSelf = true; }

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            bool wasActive = activeInHierarchy;
            if (!value && wasActive) SendDeactivation(this);
            m_ActiveSelf = value;
            if (value && activeInHierarchy) ActivateHierarchy();
        }

        // Awake and OnEnable, in hierarchy order, for what became active.
        internal void ActivateHierarchy()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in m_Components.ToArray()) PlayerLoop.Activate(c);
            foreach (Transform child in m_Transform.Children().ToArray())
                if (child.gameObject.m_ActiveSelf) child.gameObject.ActivateHierarchy();
        }

        static void SendDeactivation(GameObject go)
        {
            foreach (Transform child in go.m_Transform.Children().ToArray())
                if (child.gameObject.m_ActiveSelf) SendDeactivation(child.gameObject);
            foreach (Component c in go.m_Components.ToArray()) PlayerLoop.Deactivate(c, true);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            Component c = CreateComponent(componentType);
            Attach(c);
            if (c is Transform && m_Transform != null && m_Transform != c)
            {
                Transform old = m_Transform;
                ((Transform)c).CopyFrom(old);
                m_Components.Remove(old);
                old.m_Destroyed = true;
                m_Transform = (Transform)c;
                m_Components.Remove(c);
                m_Components.Insert(0, c);
            }
            if (activeInHierarchy) PlayerLoop.Activate(c);
            return c;
        }

        static Component CreateComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent asking for invalid type " + type.Name);
            return (Component)SerializedFields.WithDefaults(Activator.CreateInstance(type, true));
        }

        void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            PlayerLoop.Register(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_Transform.Children()) CollectInChildren(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // Calls the method on every script of the object that has it; none having it is an error.
        public void SendMessage(string methodName)
        {
            bool received = false;
            // This stub delivers the message even when the object is inactive; Unity sends no
            // messages to inactive objects.
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
            {
                MethodInfo m = PlayerLoop.FindMessage(b.GetType(), methodName, 0);
                if (m == null) continue;
                received = true;
                m.Invoke(b, null);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in PlayerLoop.LiveGameObjects())
                if (go.activeInHierarchy && (go.name == name || go.transform.Path() == name.TrimStart('/'))) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // In this stub a tag missing from the project's tag list matches nothing; Unity throws
            // a UnityException for it.
            return PlayerLoop.LiveGameObjects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }

        // Copies a hierarchy as the engine's Instantiate does: what the engine would serialize is
        // copied, references into the copied hierarchy point at the copies. No Awake yet.
        internal static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneObjects(source, map, pairs);
            foreach (var pair in pairs) SerializedFields.CopyFields(pair.Key, pair.Value, map);
            return clone;
        }

        static GameObject CloneObjects(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(true);
            go.name = source.name;
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.m_Scene = SceneManager.GetActiveScene();
            PlayerLoop.Register(go);
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component copy = CreateComponent(c.GetType());
                go.Attach(copy);
                if (copy is Transform) go.m_Transform = (Transform)copy;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.m_Transform.Children())
                CloneObjects(child.gameObject, map, pairs).transform.SetParent(go.m_Transform, false);
            return go;
        }
    }
}
