// Stand-in for the recorder plug-in's native bridge (a device: plain, see README). It keeps
// recording sessions as a native recorder would: a frame counts as recorded each time the engine
// runs the plug-in's blit event while a session records and is not paused. An export writes a
// small text file in place of the encoded video and reports its path. The plug-in finds this
// class by reflection, by its assembly's name and its full type name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Rendering;

namespace renrilix.NextGenRecorder
{
    class NativeBridge : INativeBridge
    {
        const int k_EventIdBlitFrame = 1001;

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void RenderEvent(int eventId);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        delegate void PluginEntry(IntPtr unityInterfaces);

        // Kept in static fields so the function pointers handed to the engine stay valid.
        static readonly RenderEvent s_RenderEvent = OnRenderEvent;
        static readonly PluginEntry s_PluginLoad = p => { };
        static readonly PluginEntry s_PluginUnload = p => { };
        static NativeBridge s_Current;

        class Session
        {
            public long id;
            public int frames;
            public int width;
            public int height;
            public int videoBitrate;
            public int audioBitrate;
            public long audioFrames;
            public readonly List<Highlight> highlights = new List<Highlight>();
            public readonly List<string> files = new List<string>();
        }

        struct Highlight
        {
            public int priority;
            public int first;
            public int last;
        }

        readonly List<Session> m_Sessions = new List<Session>();
        Session m_Recording;
        bool m_Paused;
        bool m_Initialized;
        long m_NextSessionId = 1;
        int m_FrameRate = 60;
        int m_MinDiskSpaceMB = 300;
        bool m_RecordAudio = true;
        int m_TextureWidth;
        int m_TextureHeight;
        float m_Scale = 1f;

        Recorder.RecordingStartedCallback m_Started;
        Recorder.RecordingStoppedCallback m_Stopped;
        Recorder.RecordingPausedCallback m_PausedCallback;
        Recorder.RecordingResumedCallback m_Resumed;
        Recorder.RecordingExportedCallback m_Exported;
        Recorder.HighlightsExportedCallback m_HighlightsExported;
        Recorder.ThumbnailExportedCallback m_ThumbnailExported;
        Recorder.CustomVideoBitrateCallback m_VideoBitrate;
        Recorder.CustomAudioBitrateCallback m_AudioBitrate;

        static void OnRenderEvent(int eventId)
        {
            NativeBridge bridge = s_Current;
            if (eventId != k_EventIdBlitFrame || bridge == null || bridge.m_Recording == null || bridge.m_Paused) return;
            if (bridge.m_Recording.frames++ == 0) bridge.SetUpEncoder(bridge.m_Recording);
        }

        // The encoder is set up with the first frame, at the recording texture's size then.
        void SetUpEncoder(Session session)
        {
            session.width = (int)(m_TextureWidth * m_Scale);
            session.height = (int)(m_TextureHeight * m_Scale);
            session.videoBitrate = m_VideoBitrate(session.id, session.width, session.height, m_FrameRate);
            if (session.videoBitrate <= 0) session.videoBitrate = (int)(session.width * session.height * m_FrameRate * 0.1f);
            if (m_RecordAudio)
            {
                session.audioBitrate = m_AudioBitrate(session.id, AudioSettings.GetConfiguration().sampleRate, 2);
                if (session.audioBitrate <= 0) session.audioBitrate = 128000;
            }
        }

        public bool IsRecordingSupported() { return true; }

        public bool IsReadyForRecording()
        {
            return m_Initialized && m_Recording == null
                && new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.temporaryCachePath))).AvailableFreeSpace / (1024 * 1024) >= m_MinDiskSpaceMB;
        }

        public bool IsRecording() { return m_Recording != null; }
        public bool IsPaused() { return m_Recording != null && m_Paused; }
        public void SetTargetFrameRate(int frameRate) { m_FrameRate = frameRate > 0 ? frameRate : 60; }
        public void SetFrameSkipping(bool skipFrames) { }
        public void SetMinDiskSpaceRequired(int megaBytes) { m_MinDiskSpaceMB = megaBytes; }
        public void SetRecordAudio(bool audioEnabled) { m_RecordAudio = audioEnabled; }
        public void PrepareRecording() { }

        public void StartRecording()
        {
            if (!IsReadyForRecording()) return;
            var session = new Session { id = m_NextSessionId++ };
            m_Sessions.Add(session);
            m_Recording = session;
            m_Paused = false;
            m_Started(session.id);
        }

        public void PauseRecording()
        {
            if (m_Recording == null || m_Paused) return;
            m_Paused = true;
            m_PausedCallback(m_Recording.id);
        }

        public void ResumeRecording()
        {
            if (m_Recording == null || !m_Paused) return;
            m_Paused = false;
            m_Resumed(m_Recording.id);
        }

        public void StopRecording()
        {
            if (m_Recording == null) return;
            long id = m_Recording.id;
            m_Recording = null;
            m_Paused = false;
            m_Stopped(id);
        }

        public IntPtr GetIssuePluginEventPtr() { return Marshal.GetFunctionPointerForDelegate(s_RenderEvent); }
        public IntPtr GetUnityPluginLoadPtr() { return Marshal.GetFunctionPointerForDelegate(s_PluginLoad); }
        public IntPtr GetUnityPluginUnloadPtr() { return Marshal.GetFunctionPointerForDelegate(s_PluginUnload); }

        public bool RegisterRenderingPlugin(IntPtr lPtr, IntPtr ulPtr)
        {
            return lPtr == GetUnityPluginLoadPtr() && ulPtr == GetUnityPluginUnloadPtr();
        }

        public bool SetRecordingTexture(IntPtr ptr, int width, int height, float scale)
        {
            m_TextureWidth = ptr == IntPtr.Zero ? 0 : width;
            m_TextureHeight = ptr == IntPtr.Zero ? 0 : height;
            m_Scale = scale;
            return true;
        }

        public bool SetWatermarkTexture(IntPtr ptr, int width, int height) { return true; }

        public bool InitializePlugin(GraphicsDeviceType rendererType,
            Recorder.RecordingStartedCallback startedCallback,
            Recorder.RecordingStoppedCallback stoppedCallback,
            Recorder.RecordingPausedCallback pausedCallback,
            Recorder.RecordingResumedCallback resumedCallback,
            Recorder.RecordingExportedCallback recordingExportedCallback,
            Recorder.HighlightsExportedCallback highlightsExportedCallback,
            Recorder.ThumbnailExportedCallback thumbnailExportedCallback,
            Recorder.CustomVideoBitrateCallback customVideoBitrate,
            Recorder.CustomAudioBitrateCallback customAudioBitrate)
        {
            if (rendererType != GraphicsDeviceType.Metal && rendererType != GraphicsDeviceType.OpenGLCore
                && rendererType != GraphicsDeviceType.OpenGLES2 && rendererType != GraphicsDeviceType.OpenGLES3)
                return false;
            m_Started = startedCallback;
            m_Stopped = stoppedCallback;
            m_PausedCallback = pausedCallback;
            m_Resumed = resumedCallback;
            m_Exported = recordingExportedCallback;
            m_HighlightsExported = highlightsExportedCallback;
            m_ThumbnailExported = thumbnailExportedCallback;
            m_VideoBitrate = customVideoBitrate;
            m_AudioBitrate = customAudioBitrate;
            m_Initialized = true;
            s_Current = this;
            return true;
        }

        public void AppendInterleavedAudioData(IntPtr buffer, int bufferLength, int numChannels, int sampleRate)
        {
            if (m_Recording != null && !m_Paused && m_RecordAudio && numChannels > 0)
                m_Recording.audioFrames += bufferLength / numChannels;
        }

        public void UninitializePlugin()
        {
            m_Recording = null;
            m_Paused = false;
            m_Initialized = false;
            if (s_Current == this) s_Current = null;
        }

        public bool SetHighlight(int priority, float preSeconds, float postSeconds, long identifier)
        {
            Session session = identifier == 0 ? m_Recording : Find(identifier);
            if (session == null || session != m_Recording) return false;
            session.highlights.Add(new Highlight
            {
                priority = priority,
                first = Math.Max(0, session.frames - (int)(preSeconds * m_FrameRate)),
                last = session.frames + (int)(postSeconds * m_FrameRate),
            });
            return true;
        }

        public long GetLastRecordingSession() { return m_Sessions.Count == 0 ? 0 : m_Sessions[m_Sessions.Count - 1].id; }

        public long GetSessionByIndex(int index) { return index >= 0 && index < m_Sessions.Count ? m_Sessions[index].id : 0; }

        public int GetSessionCount() { return m_Sessions.Count; }

        public bool RemoveSession(long sessionIdentifier)
        {
            Session session = Find(sessionIdentifier);
            if (session == null || session == m_Recording) return false;
            foreach (string file in session.files) File.Delete(file);
            m_Sessions.Remove(session);
            return true;
        }

        public void ExportRecordingSession(long sessionIdentifier)
        {
            Session session = Find(sessionIdentifier);
            Report(m_Exported, sessionIdentifier, Export(session, "recording", ".mp4", session == null ? 0 : session.frames));
        }

        public void ExportRecordingSessionHighlights(long sessionIdentifier, float targetLength)
        {
            Session session = Find(sessionIdentifier);
            int frames = 0;
            if (session != null)
            {
                // The clips of highest priority first, until the target length is filled.
                int target = (int)(targetLength * m_FrameRate);
                foreach (Highlight h in session.highlights.OrderByDescending(h => h.priority))
                {
                    if (frames >= target) break;
                    frames += Math.Max(0, Math.Min(h.last, session.frames) - h.first);
                }
                frames = Math.Min(frames, target);
            }
            Report(m_HighlightsExported, sessionIdentifier, Export(session, "highlights", ".mp4", frames));
        }

        public void ExportRecordingSessionThumbnail(long sessionIdentifier, int maxSideWidth, int type)
        {
            Session session = Find(sessionIdentifier);
            Report(m_ThumbnailExported, sessionIdentifier, Export(session, "thumbnail", type == (int)Recorder.ThumbnailType.PNG ? ".png" : ".jpg",
                session == null ? 0 : session.frames));
        }

        public int GetVersion(int level) { return level == 0 ? 1 : 0; }

        Session Find(long id) { return m_Sessions.FirstOrDefault(s => s.id == id); }

        KeyValuePair<string, Recorder.ErrorCode> Export(Session session, string kind, string extension, int frames)
        {
            if (session == null) return new KeyValuePair<string, Recorder.ErrorCode>(null, Recorder.ErrorCode.InvalidSession);
            if (frames <= 0) return new KeyValuePair<string, Recorder.ErrorCode>(null, Recorder.ErrorCode.NothingToExport);
            string path = Path.Combine(Application.temporaryCachePath, "session_" + session.id + "_" + kind + extension);
            File.WriteAllLines(path, new[]
            {
                "Recorder stand-in " + kind + " of session " + session.id,
                "frames: " + frames + " at " + m_FrameRate + " fps",
                "size: " + session.width + "x" + session.height,
                "video bitrate: " + session.videoBitrate,
                "audio bitrate: " + session.audioBitrate + ", audio frames: " + session.audioFrames,
            });
            if (!session.files.Contains(path)) session.files.Add(path);
            return new KeyValuePair<string, Recorder.ErrorCode>(path, Recorder.ErrorCode.NoError);
        }

        static void Report(Delegate callback, long sessionId, KeyValuePair<string, Recorder.ErrorCode> result)
        {
            IntPtr path = result.Key == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(result.Key);
            try
            {
                callback.DynamicInvoke(sessionId, path, result.Value);
            }
            finally
            {
                if (path != IntPtr.Zero) Marshal.FreeHGlobal(path);
            }
        }
    }
}
