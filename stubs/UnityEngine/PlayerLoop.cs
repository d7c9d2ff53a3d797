// Stand-in for the Unity engine (plain, see README): the player loop. This class is the stand-in's
// own driver, not an engine API: the start and the tests call RunFrame to run one frame and Quit
// to end the run. It keeps every live object and sends the engine's messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static readonly HashSet<Component> s_Started = new HashSet<Component>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_ToDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        static readonly Dictionary<string, MethodInfo> s_Messages = new Dictionary<string, MethodInfo>();
        static bool s_QuitRequested;
        static int s_Tick;

        // The engine loads every assembly of the player before any script runs (plug-ins find
        // their native bridges among them).
        static PlayerLoop()
        {
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                if (loaded.Contains(System.IO.Path.GetFileNameWithoutExtension(file))) continue;
                try { Assembly.LoadFrom(file); } catch (Exception) { }
            }
        }

        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        /// <summary>Runs one frame; false once the game has asked to quit.</summary>
        public static bool RunFrame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = Time.FrameStep;
            Time.deltaTime = Time.FrameStep * Time.timeScale;
            Time.unscaledTime += Time.FrameStep;
            Time.time += Time.deltaTime;
            SceneManagement.SceneManager.LoadPending();
            RunStarts();
            while (Time.fixedDeltaTime > 0 && Time.fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedTimeStep = true;
                SendToAll("FixedUpdate");
                RunCoroutines(Coroutine.Phase.FixedUpdate);
                Time.inFixedTimeStep = false;
            }
            RunStarts();
            SendToAll("Update");
            RunInvokes();
            foreach (AsyncOperation op in s_Operations.ToArray())
                if (op.Advance()) s_Operations.Remove(op);
            RunCoroutines(Coroutine.Phase.Update);
            SendToAll("LateUpdate");
            ProcessDestroys();
            Camera.RenderAll();
            RunCoroutines(Coroutine.Phase.EndOfFrame);
            ProcessDestroys();
            return !s_QuitRequested;
        }

        /// <summary>Ends the run as the engine does on quit, then leaves an empty world for a new run.</summary>
        public static void Quit()
        {
            SendToAll("OnApplicationQuit", false, null);
            foreach (GameObject go in LiveGameObjects().Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            PlayerPrefs.Save();
            s_GameObjects.Clear();
            s_Components.Clear();
            s_Started.Clear();
            s_Coroutines.Clear();
            s_ToDestroy.Clear();
            s_Invokes.Clear();
            s_Operations.Clear();
            AssetStore.s_Assets.Clear();
            s_QuitRequested = false;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Unload();
        }

        /// <summary>
        /// Activates objects as a scene load does: all of them are active, so found, before the
        /// first of them wakes.
        /// </summary>
        public static void ActivateTogether(IEnumerable<GameObject> objects)
        {
            GameObject[] all = objects.ToArray();
            foreach (GameObject go in all) go.MarkActive();
            foreach (GameObject go in all) go.ActivateHierarchy();
        }

        /// <summary>The application gains or loses focus (OnApplicationFocus).</summary>
        public static void SetFocus(bool hasFocus) { SendToAll("OnApplicationFocus", false, new object[] { hasFocus }); }

        /// <summary>The application is paused or resumed (OnApplicationPause).</summary>
        public static void SetPaused(bool paused) { SendToAll("OnApplicationPause", false, new object[] { paused }); }

        internal static void RequestQuit() { s_QuitRequested = true; }

        internal static void Register(GameObject go) { s_GameObjects.Add(go); }

        internal static void Register(Component c) { s_Components.Add(c); }

        internal static void Unregister(GameObject go)
        {
            s_GameObjects.Remove(go);
            foreach (Component c in go.m_Components) { s_Components.Remove(c); s_Started.Remove(c); }
            foreach (Transform child in go.transform.Children()) Unregister(child.gameObject);
        }

        internal static IEnumerable<GameObject> LiveGameObjects() { return s_GameObjects.Where(g => !g.m_Destroyed).ToArray(); }

        internal static void AddOperation(AsyncOperation op) { s_Operations.Add(op); }

        internal static void Activate(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake", null);
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.m_Destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable", null);
        }

        internal static void Deactivate(Component c, bool stopCoroutines = false)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && c.m_Awoken) Send(c, "OnDisable", null);
            if (stopCoroutines && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, r => true);
        }

        internal static MethodInfo FindMessage(Type type, string name, int parameters)
        {
            string key = type.AssemblyQualifiedName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (s_Messages.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            s_Messages[key] = found;
            return found;
        }

        static object Send(Component c, string message, object[] args)
        {
            MethodInfo m = FindMessage(c.GetType(), message, args == null ? 0 : args.Length);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static void SendToAll(string message) { SendToAll(message, true, null); }

        static void SendToAll(string message, bool onlyRunning, object[] args)
        {
            foreach (Component c in s_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed || !b.m_Awoken) continue;
                if (onlyRunning && (!b.enabled || !s_Started.Contains(b) || !b.gameObject.activeInHierarchy)) continue;
                Send(b, message, args);
            }
        }

        static void RunStarts()
        {
            foreach (Component c in s_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed || !b.m_Awoken || s_Started.Contains(b) || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                s_Started.Add(b);
                IEnumerator routine = Send(b, "Start", null) as IEnumerator;
                if (routine != null) b.StartCoroutine(routine);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_LastTick = s_Tick };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            try
            {
                c.Step();
            }
            catch (Exception e)
            {
                c.m_Done = true;
                Debug.LogException(e);
            }
            if (c.m_Done) s_Coroutines.Remove(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner != owner || !which(c)) continue;
                c.m_Done = true;
                s_Coroutines.Remove(c);
            }
        }

        static void RunCoroutines(Coroutine.Phase phase)
        {
            int tick = ++s_Tick;
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; s_Coroutines.Remove(c); continue; }
                if (c.WaitPhase != phase) continue;
                if (phase == Coroutine.Phase.Update ? c.m_LastFrame >= Time.frameCount : c.m_LastTick >= tick) continue;
                if (!c.Ready) continue;
                try
                {
                    c.m_LastTick = tick;
                    c.Step();
                }
                catch (Exception e)
                {
                    c.m_Done = true;
                    Debug.LogException(e);
                }
                if (c.m_Done) s_Coroutines.Remove(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Any(i => i.owner == (object)owner && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_Invokes.ToArray())
            {
                if (entry.owner.m_Destroyed) { s_Invokes.Remove(entry); continue; }
                if (Time.time < entry.time || !s_Invokes.Contains(entry)) continue;
                if (entry.repeat < 0) s_Invokes.Remove(entry);
                else entry.time += Mathf.Max(entry.repeat, Time.FrameStep);
                Send(entry.owner, entry.method, null);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_ToDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            foreach (var entry in s_ToDestroy.ToArray())
            {
                if (entry.Value > Time.time) continue;
                s_ToDestroy.Remove(entry);
                if (!entry.Key.m_Destroyed) DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) go.SetActive(false);
                foreach (Transform child in go.transform.Children().ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
                go.transform.DetachFromParent();
                go.m_Destroyed = true;
                s_GameObjects.Remove(go);
            }
            else if (component != null)
            {
                // Destroying a Transform does nothing and logs nothing here, while Unity logs an
                // error and keeps the Transform.
                if (component is Transform) return;
                if (component.gameObject.activeInHierarchy) Deactivate(component, true);
                DestroyComponent(component);
                component.gameObject.m_Components.Remove(component);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c.m_Awoken) Send(c, "OnDestroy", null);
            c.m_Destroyed = true;
            s_Components.Remove(c);
            s_Started.Remove(c);
            if (c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c, r => true);
                CancelInvokes((MonoBehaviour)c, null);
            }
        }
    }
}
