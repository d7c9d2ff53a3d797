// Stand-in for the Unity engine (plain, see README): scenes. No scene file exists, so a scene is a
// name and the objects created while it is active; loading one unloads the others (unless
// additive), makes it active and raises sceneLoaded.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_Handle;

        public int handle { get { return m_Handle; } }
        public string name { get { return SceneManager.NameOf(m_Handle); } }
        public bool isLoaded { get { return SceneManager.IsLoaded(m_Handle); } }
        public bool IsValid() { return m_Handle != 0; }

        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return PlayerLoop.LiveGameObjects().Where(g => g.transform.parent == null && g.m_Scene.m_Handle == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        static readonly List<Scene> s_Loaded = new List<Scene>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> s_Pending = new List<KeyValuePair<string, LoadSceneMode>>();
        static int s_NextHandle;
        static Scene s_Active;
        internal static Scene DontDestroyOnLoadScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager() { Reset(); }

        internal static void Reset()
        {
            s_Names.Clear();
            s_Loaded.Clear();
            s_Pending.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            DontDestroyOnLoadScene = NewScene("DontDestroyOnLoad");
            // Play starts in an unnamed, empty scene, unlike Unity, which starts in the first
            // scene of the build settings.
            s_Active = NewScene("");
            s_Loaded.Add(s_Active);
        }

        static Scene NewScene(string name)
        {
            var scene = new Scene { m_Handle = ++s_NextHandle };
            s_Names[scene.m_Handle] = name;
            return scene;
        }

        internal static string NameOf(int handle) { string n; return s_Names.TryGetValue(handle, out n) ? n : null; }
        internal static bool IsLoaded(int handle) { return s_Loaded.Any(s => s.m_Handle == handle); }

        public static int sceneCount { get { return s_Loaded.Count; } }
        public static Scene GetSceneAt(int index) { return s_Loaded[index]; }
        public static Scene GetActiveScene() { return s_Active; }
        public static Scene GetSceneByName(string name) { return s_Loaded.FirstOrDefault(s => s.name == name); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Scene old = s_Active;
            s_Active = scene;
            if (activeSceneChanged != null) activeSceneChanged(old, scene);
            return true;
        }

        // Loads at the start of the next frame, as the engine does.
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            op.m_OnActivate = () => Load(sceneName, mode);
            PlayerLoop.AddOperation(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) return null;
            var op = new AsyncOperation();
            op.m_OnActivate = () => Unload(scene);
            PlayerLoop.AddOperation(op);
            return op;
        }

        internal static void LoadPending()
        {
            var pending = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var load in pending) Load(load.Key, load.Value);
        }

        /// <summary>
        /// Any name loads, as a new empty scene, unlike Unity, which refuses a scene name that is
        /// not in the build settings.
        /// </summary>
        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (Scene old in s_Loaded.ToArray()) Unload(old);
            Scene scene = NewScene(name);
            s_Loaded.Add(scene);
            if (mode == LoadSceneMode.Single) SetActiveScene(scene);
            if (sceneLoaded != null) sceneLoaded(scene, mode);
        }

        static void Unload(Scene scene)
        {
            foreach (GameObject root in scene.GetRootGameObjects()) PlayerLoop.DestroyNow(root);
            s_Loaded.Remove(scene);
            // Unity will not unload the last loaded scene; here it is unloaded, and the active
            // scene becomes the default Scene with handle 0, which IsValid rejects.
            if (s_Active == scene) s_Active = s_Loaded.FirstOrDefault();
            if (sceneUnloaded != null) sceneUnloaded(scene);
        }
    }
}
