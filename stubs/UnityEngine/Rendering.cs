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

        static IEnumerable<Camera> Enabled()
        {
            return FindObjectsOfType<Camera>().Where(c => c.enabled);
        }

        public static Camera main { get { return Enabled().FirstOrDefault(c => c.CompareTag("MainCamera")); } }

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer) { m_CommandBuffers.Add(new KeyValuePair<CameraEvent, CommandBuffer>(evt, buffer)); }

        public void RemoveCommandBuffer(CameraEvent evt, CommandBuffer buffer) { m_CommandBuffers.RemoveAll(p => p.Key == evt && p.Value == buffer); }

        internal static void RenderAll()
        {
            foreach (Camera camera in Enabled().OrderBy(c => c.depth).ToArray())
                foreach (var pair in camera.m_CommandBuffers.ToArray()) pair.Value.Execute();
        }
    }

    public static class GL
    {
        // Calls the native render-event function, as the render thread would.
        public static unsafe void IssuePluginEvent(IntPtr callback, int eventID)
        {
            if (callback != IntPtr.Zero) ((delegate* unmanaged[Cdecl]<int, void>)callback)(eventID);
        }
    }

    public static class Screen
    {
        public static int width { get { return int.Parse(Settings.Get("UNITY_SCREEN_WIDTH", "1920")); } }
        public static int height { get { return int.Parse(Settings.Get("UNITY_SCREEN_HEIGHT", "1080")); } }
    }

    public class AudioListener : Behaviour { }

    public struct AudioConfiguration
    {
        public int sampleRate;
    }

    public static class AudioSettings
    {
        public static AudioConfiguration GetConfiguration()
        {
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
