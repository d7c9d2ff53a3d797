// Stand-in for the Unity engine (plain, see README): cameras, textures, command buffers and the
// screen. Nothing is drawn: at the end of each frame every enabled camera runs its command
// buffers, so plug-in events issued there reach their native callback.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        /// <summary>
        /// This gives the instance id as a pointer, unlike Unity, which gives the graphics API's
        /// own handle for the texture.
        /// </summary>
        public IntPtr GetNativeTexturePtr() { return new IntPtr(GetInstanceID()); }
    }

    public class RenderTexture : Texture
    {
        bool m_Created;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        /// <summary>
        /// This only sets a flag, unlike Unity, which allocates the texture on the GPU here.
        /// </summary>
        public bool Create() { m_Created = true; return true; }
        public void Release() { m_Created = false; }
        public bool IsCreated() { return m_Created; }
    }

    public class Camera : Behaviour
    {
        [NonSerialized] readonly List<KeyValuePair<CameraEvent, CommandBuffer>> m_CommandBuffers = new List<KeyValuePair<CameraEvent, CommandBuffer>>();

        public RenderTexture targetTexture { get; set; }
        public float depth { get; set; }
        public bool allowMSAA { get; set; } = true;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        /// <summary>
        /// This is always the screen's ratio and cannot be set, unlike Unity, where a camera with a
        /// target texture takes that texture's ratio and the value can be assigned.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // A custom projection is kept; nothing uses it to draw.
        public Matrix4x4 projectionMatrix { get; set; } = Matrix4x4.identity;
        public void ResetProjectionMatrix() { projectionMatrix = Matrix4x4.identity; }
        /// <summary>
        /// The body is empty because no world-to-camera matrix is kept, so the transform alone
        /// places the view.
        /// </summary>
        public void ResetWorldToCameraMatrix() { }

        // Half the view's height at a depth in front of the camera.
        float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f); }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z), w = h * aspect;
            return transform.position + transform.rotation * new Vector3((position.x * 2f - 1f) * w, (position.y * 2f - 1f) * h, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(p.z), w = h * aspect;
            return new Vector3((p.x / w + 1f) / 2f * Screen.width, (p.y / h + 1f) / 2f * Screen.height, p.z);
        }

        static IEnumerable<Camera> Enabled()
        {
            return FindObjectsOfType<Camera>().Where(c => c.enabled);
        }

        public static Camera main { get { return Enabled().FirstOrDefault(c => c.CompareTag("MainCamera")); } }

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer) { m_CommandBuffers.Add(new KeyValuePair<CameraEvent, CommandBuffer>(evt, buffer)); }

        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer) { m_CommandBuffers.RemoveAll(p => p.Key == evt && p.Value == buffer); }

        internal static void RenderAll()
        {
            // Each buffer of each enabled camera runs, lowest depth first, whatever CameraEvent it
            // was added under; Unity runs a buffer only at its event during that camera's render.
            foreach (Camera camera in Enabled().OrderBy(c => c.depth).ToArray())
                foreach (var pair in camera.m_CommandBuffers.ToArray()) pair.Value.Execute();
        }
    }

    public static class GL
    {
        public static bool invertCulling { get; set; }

        // Calls the native render-event function, as the render thread would.
        public static unsafe void IssuePluginEvent(IntPtr callback, int eventID)
        {
            if (callback != IntPtr.Zero) ((delegate* unmanaged[Cdecl]<int, void>)callback)(eventID);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size comes from the UNITY_SCREEN_ settings, with 1920 and 1080 passed as fallbacks,
        /// unlike Unity, which reports the real window or display size.
        /// </summary>
        public static int width { get { return int.Parse(Settings.Get("UNITY_SCREEN_WIDTH", "1920")); } }
        public static int height { get { return int.Parse(Settings.Get("UNITY_SCREEN_HEIGHT", "1080")); } }
    }

    public class AudioListener : Behaviour { }

    // Plays nothing: it keeps what is set.
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public void Play() { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public struct AudioConfiguration
    {
        public int sampleRate;
    }

    public static class AudioSettings
    {
        public static AudioConfiguration GetConfiguration()
        {
            // The rate comes from a setting, with 48000 passed as the fallback, unlike Unity,
            // which reports the audio device's output rate.
            return new AudioConfiguration { sampleRate = int.Parse(Settings.Get("UNITY_AUDIO_SAMPLE_RATE", "48000")) };
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Vulkan = 21, Null = 4 }

    public enum CameraEvent { AfterEverything = 20 }

    public enum BuiltinRenderTextureType { CameraTarget = 2 }

    public struct RenderTargetIdentifier
    {
        readonly BuiltinRenderTextureType m_Type;
        public RenderTargetIdentifier(BuiltinRenderTextureType type) { m_Type = type; }
    }

    public class CommandBuffer
    {
        readonly List<Action> m_Commands = new List<Action>();

        public string name { get; set; }

        public void IssuePluginEvent(IntPtr callback, int eventID) { m_Commands.Add(() => GL.IssuePluginEvent(callback, eventID)); }

        // Copies pixels; the stand-in draws none.
        public void Blit(Texture source, RenderTargetIdentifier dest) { m_Commands.Add(() => { }); }

        internal void Execute() { foreach (Action command in m_Commands) command(); }
    }
}
