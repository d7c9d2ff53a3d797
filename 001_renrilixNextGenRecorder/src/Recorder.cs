/*
 * Drives a native recorder plugin on macOS, iOS and tvOS through an INativeBridge object created
 * by reflection. Static start, pause, resume, stop, highlight and export calls all set the plugin
 * up lazily on first use. Native callbacks are turned into actions in a lock-guarded static queue,
 * which the Update of a hidden host object drains on the main thread to raise the public events.
 * Before recording, an audio and a video source are found or attached automatically: an
 * AudioSourceRecorderBase on the AudioListener pushes pinned sample buffers, and a
 * VirtualScreenBase on a camera renders into a shared screen-sized texture. That texture is
 * blitted to the recorder and copied back to the screen by a helper camera.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using AOT;

namespace renrilix.NextGenRecorder
{
	public class Recorder : MonoBehaviour
	{
		/// <summary>
		/// Filled by the native callback methods and emptied by Update. Every access locks this
		/// queue object, so enqueueing and draining never interleave.
		/// </summary>
		private static readonly Queue<Action> m_EventQueue = new Queue<Action>();

		private static Texture m_WatermarkTexture = null;

		private static VideoRecorderBase s_VideoRecordingBase = null;

		private static AudioRecorderBase s_AudioRecordingBase = null;

		/// <summary>
		/// Tri-state cache. Null means support is not settled yet, so IsSupported re-runs its
		/// checks on each access until the native bridge has answered once.
		/// </summary>
		private static bool? s_Supported = null;

		private static GameObject m_GameObject = null;

		private static INativeBridge s_NativeBridge = null;

		/// <summary>
		/// Null means setup has not run or may be retried. A true or false value is cached and not
		/// re-evaluated.
		/// </summary>
		private static bool? s_Initialized = null;

		/// <summary>
		/// Local copies of the settings. The getters return these, so until initialization succeeds
		/// they report these defaults rather than anything from the native side.
		/// </summary>
		private static int s_TargetFrameRate = 60;

		private static bool s_FrameSkipping = false;

		private static float s_VideoScale = 1.0f;

		private static int s_MinDiskSpaceRequired = 300;

		private static bool s_RecordAudio = true;
		/// <summary>
		/// Consulted synchronously by CustomVideoBitrateNative. When no delegate is set, the native
		/// side receives 0.
		/// </summary>
		public static Recorder.CustomVideoBitrateDelegate CustomVideoBitrate;
		public static Recorder.CustomAudioBitrateDelegate CustomAudioBitrate;

#region Native Recorder Bridge
		/// <summary>
		/// Ids passed to the native render callback through IssuePluginEvent. 1001 requests a frame
		/// blit and 1002 tears down graphics state at quit.
		/// </summary>
		protected const int k_EventIdBlitFrame = 1001;
		protected const int k_EventIdUninitializeGfx = 1002;

		private static RecordingStartedCallback s_RecordingStartedCallback;
		private static RecordingStoppedCallback s_RecordingStoppedCallback;
		private static RecordingPausedCallback s_RecordingPausedCallback;
		private static RecordingResumedCallback s_RecordingResumedCallback;
		private static RecordingExportedCallback s_RecordingExportedCallback;
		private static HighlightsExportedCallback s_HighlightsExportedCallback;
		private static ThumbnailExportedCallback s_ThumbnailExportedCallback;
		private static CustomVideoBitrateCallback s_CustomVideoBitrateCallback;
		private static CustomAudioBitrateCallback s_CustomAudioBitrateCallback;

		public static event RecordingStartedDelegate RecordingStarted;
		public static event RecordingPausedDelegate RecordingPaused;
		public static event RecordingResumedDelegate RecordingResumed;
		public static event RecordingStoppedDelegate RecordingStopped;
		public static event RecordingExportedDelegate RecordingExported;
		public static event HighlightsExportedDelegate HighlightRecordingExported;
		public static event ThumbnailExportedDelegate ThumbnailExported;

		/// <summary>
		/// The attribute lets this static method be handed to native code as a function pointer
		/// under AOT. Subscribers are checked only when the queued action runs, so handlers added
		/// after the native call still receive it.
		/// </summary>
		[MonoPInvokeCallback(typeof(RecordingStartedCallback))]
		private static void RecordingStartedNative(long sessionId)
		{
			lock (m_EventQueue)
			{
				m_EventQueue.Enqueue(() => {
					if (RecordingStarted != null)
						RecordingStarted(sessionId);
				});
			}
		}

		/// <summary>
		/// Same queueing pattern as RecordingStartedNative, so the event is raised later from
		/// Update.
		/// </summary>
		[MonoPInvokeCallback(typeof(RecordingStoppedCallback))]
		private static void RecordingStoppedNative(long sessionId)
		{
			lock (m_EventQueue)
			{
				m_EventQueue.Enqueue(() => {
					if (RecordingStopped != null)
						RecordingStopped(sessionId);
				});
			}
		}

		[MonoPInvokeCallback(typeof(RecordingPausedCallback))]
		private static void RecordingPausedNative(long sessionId)
		{
			lock (m_EventQueue)
			{
				m_EventQueue.Enqueue(() => {
					if (RecordingPaused != null)
						RecordingPaused(sessionId);
				});
			}
		}

		[MonoPInvokeCallback(typeof(RecordingResumedCallback))]
		private static void RecordingResumedNative(long sessionId)
		{
			lock (m_EventQueue)
			{
				m_EventQueue.Enqueue(() => {
					if (RecordingResumed != null)
						RecordingResumed(sessionId);
				});
			}
		}

		/// <summary>
		/// Unlike the event callbacks, this runs immediately on the calling thread and returns the
		/// delegate's result straight to native code.
		/// </summary>
		[MonoPInvokeCallback(typeof(CustomVideoBitrateCallback))]
		private static int CustomVideoBitrateNative(long sessionId, int width, int height, int frameRate)
		{
			if(CustomVideoBitrate != null)
				return CustomVideoBitrate(sessionId, width, height, frameRate);
			return 0;
		}
		
		[MonoPInvokeCallback(typeof(CustomAudioBitrateCallback))]
		private static int CustomAudioBitrateNative(long sessionId, int sampleRate, int channelCount)
		{
			if(CustomAudioBitrate != null)
				return CustomAudioBitrate(sessionId, sampleRate, channelCount);
			return 0;
		}

		/// <summary>
		/// The native string is copied into a managed string before queueing, so the queued action
		/// never reads the pointer. A zero pointer gives subscribers a null path.
		/// </summary>
		[MonoPInvokeCallback(typeof(RecordingExportedCallback))]
		private static void RecordingExportedNative(long sessionId, IntPtr filePath, ErrorCode errorCode)
		{
			String filePathStr = null;
			if (filePath != IntPtr.Zero)
				filePathStr = Marshal.PtrToStringAnsi(filePath);
			lock (m_EventQueue)
			{
				m_EventQueue.Enqueue(() => {
					if (RecordingExported != null)
						RecordingExported(sessionId, filePathStr, errorCode);
				});
			}
		}

		/// <summary>
		/// Same copy-then-queue pattern as RecordingExportedNative, for highlight exports.
		/// </summary>
		[MonoPInvokeCallback(typeof(HighlightsExportedCallback))]
		private static void HighlightsExportedNative(long sessionId, IntPtr filePath, ErrorCode errorCode)
		{
			String filePathStr = null;
			if (filePath != IntPtr.Zero)
				filePathStr = Marshal.PtrToStringAnsi(filePath);
			lock (m_EventQueue)
			{
				m_EventQueue.Enqueue(() => {
					if (HighlightRecordingExported != null)
						HighlightRecordingExported(sessionId, filePathStr, errorCode);
				});
			}
		}

		/// <summary>
		/// Same copy-then-queue pattern as RecordingExportedNative, for thumbnail exports.
		/// </summary>
		[MonoPInvokeCallback(typeof(ThumbnailExportedCallback))]
		private static void ThumbnailExportedNative(long sessionId, IntPtr filePath, ErrorCode errorCode)
		{
			String filePathStr = null;
			if (filePath != IntPtr.Zero)
				filePathStr = Marshal.PtrToStringAnsi(filePath);
			lock (m_EventQueue)
			{
				m_EventQueue.Enqueue(() => {
					if (ThumbnailExported != null)
						ThumbnailExported(sessionId, filePathStr, errorCode);
				});
			}
		}

		/// <summary>
		/// Runs on the host object created in IsInitialized. Pending actions run in arrival order
		/// while the lock is held, so a native callback that enqueues during draining waits until
		/// the handlers finish.
		/// </summary>
		private void Update()
		{
			lock (m_EventQueue)
			{
				while (m_EventQueue.Count > 0)
				{
					Action callback = m_EventQueue.Dequeue();
					callback();
				}
			}
		}

		public static Texture WatermarkTexture
		{
			get
			{
				return m_WatermarkTexture;
			}
			set {
				// The value is stored only if the native side accepted it. Before the bridge
				// exists, the assignment is dropped and the getter keeps returning the previous
				// texture.
				if (SetWatermarkTexture(value)) {
					m_WatermarkTexture = value;
				}
			}
		}

		/// <summary>
		/// Passing null clears the watermark by sending a zero pointer and a 0x0 size.
		/// </summary>
		private static bool SetWatermarkTexture(Texture texture) {
			if (s_NativeBridge != null) {
				if (texture != null)
					return s_NativeBridge.SetWatermarkTexture(texture.GetNativeTexturePtr(), texture.width, texture.height);
				else 
					return s_NativeBridge.SetWatermarkTexture(IntPtr.Zero, 0, 0);
			}
			return false;
		}

		/// <summary>
		/// Created on first access. The bridge assembly is picked by platform, with tvOS sharing
		/// the iOS one, and the named NativeBridge type inside it is instantiated. If no matching
		/// assembly is loaded, or the object is not an INativeBridge, the field stays null and the
		/// lookup runs again next time.
		/// </summary>
		private static INativeBridge NativeBridge
		{
			get
			{
				if (s_NativeBridge == null)
				{
					Assembly assembly = null;
					if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
						assembly = FindAssembly("NextGenRecorder.NativeBridge.macOS");
					else if (Application.platform == RuntimePlatform.tvOS || Application.platform == RuntimePlatform.IPhonePlayer)
						assembly = FindAssembly("NextGenRecorder.NativeBridge.iOS");
					if (assembly != null)
        				{
						Type type = assembly.GetType("renrilix.NextGenRecorder.NativeBridge");
						s_NativeBridge = Activator.CreateInstance(type) as INativeBridge;
					}
				}
				return s_NativeBridge;
			}
		}

		/// <summary>
		/// Matches by substring on the full name, which also contains version and culture, and
		/// returns the first hit in load order, or null.
		/// </summary>
		private static Assembly FindAssembly(string name)
		{
			Assembly[] availableAssemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in availableAssemblies)
			{
			    if (assembly.FullName.Contains(name))
				return assembly;
			}
			return null;
		}

		public static bool IsSupported
		{
			get
			{
				if (s_Supported == null)
				{
					// Support needs a listed platform, one of the Metal or OpenGL device types,
					// and a bridge. Only then is the native answer cached; otherwise s_Supported
					// stays null and the getter returns false.
					bool systemSupported =
						Application.platform == RuntimePlatform.tvOS || 
						Application.platform == RuntimePlatform.IPhonePlayer || 
						Application.platform == RuntimePlatform.OSXPlayer || 
						Application.platform == RuntimePlatform.OSXEditor;

					bool graphicsSupported =
						SystemInfo.graphicsDeviceType == GraphicsDeviceType.Metal || 
						SystemInfo.graphicsDeviceType == GraphicsDeviceType.OpenGLCore || 
						SystemInfo.graphicsDeviceType == GraphicsDeviceType.OpenGLES2 || 
						SystemInfo.graphicsDeviceType == GraphicsDeviceType.OpenGLES3;

					if (systemSupported && graphicsSupported && NativeBridge != null)
					{
						s_Supported = s_NativeBridge.IsRecordingSupported();
					}
				}
				return s_Supported ?? false;
			}
		}

		/// <summary>
		/// The lazy setup gate used by almost every public member. Reading it can register the
		/// plugin, initialize it and create the host object.
		/// </summary>
		private static bool IsInitialized
		{
			get
			{
				if (s_Initialized == null)
				{
					if (IsSupported)
					{
						bool ok = false;
						// On iOS and tvOS, the plugin's load and unload entry points are
						// registered for rendering before initialization. macOS skips this step
						// and counts it as succeeded.
						if (Application.platform == RuntimePlatform.IPhonePlayer || 
							Application.platform == RuntimePlatform.tvOS) {
							IntPtr pluginLoadPtr = s_NativeBridge.GetUnityPluginLoadPtr();
							IntPtr pluginUnloadPtr = s_NativeBridge.GetUnityPluginUnloadPtr();
							ok = s_NativeBridge.RegisterRenderingPlugin(pluginLoadPtr, pluginUnloadPtr);
						} else {
							ok = true;
						}
						
						string message = "Next Gen Recorder ";
						message += s_NativeBridge.GetVersion(0) + "." + 
							s_NativeBridge.GetVersion(1) + "." + 
							s_NativeBridge.GetVersion(2) + "." + 
							s_NativeBridge.GetVersion(3);

						message += " (BETA)";

						// The native side receives the graphics API and every managed callback. If
						// registration failed, s_Initialized stays null, failure is logged, and
						// the whole sequence is retried on the next access.
						if (ok)
							s_Initialized = s_NativeBridge.InitializePlugin(
								SystemInfo.graphicsDeviceType, 
								RecordingStartedNative, 
								RecordingStoppedNative, 
								RecordingPausedNative, 
								RecordingResumedNative, 
								RecordingExportedNative, 
								HighlightsExportedNative, 
								ThumbnailExportedNative,
								CustomVideoBitrateNative,
								CustomAudioBitrateNative);
						if (s_Initialized != null && s_Initialized.Value)
							Debug.Log(message + " initialized.");
						else
							Debug.Log(message + " failed to initialize.");
					}
					else
						s_Initialized = false;
				}

				if (s_Initialized != null && s_Initialized.Value)
				{
					// Created once after success. Its Recorder component's Update drains the event
					// queue, and its quit and focus handlers reach the plugin. The instance id
					// makes the name unique, and DontDestroyOnLoad keeps the object across scene
					// loads.
					if (m_GameObject == null)
					{
						m_GameObject = new GameObject("NextGenRecorder", typeof(Recorder));
						m_GameObject.name += m_GameObject.GetInstanceID();
						DontDestroyOnLoad(m_GameObject);
					}
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Reads only the cached result and never triggers setup.
		/// </summary>
		protected static bool IsAlreadyInitialized
		{
			get
			{
				return s_Initialized ?? false;
			}
		}

		/// <summary>
		/// These state getters trigger lazy setup and return false until it succeeds.
		/// </summary>
		public static bool IsReadyForRecording
		{
			get
			{
				if (IsInitialized)
					return s_NativeBridge.IsReadyForRecording();
				return false;
			}
		}

		public static bool IsRecording
		{
			get
			{
				if (IsInitialized)
					return s_NativeBridge.IsRecording();
				return false;
			}
		}

		public static bool IsPaused
		{
			get
			{
				if (IsInitialized)
					return s_NativeBridge.IsPaused();
				return false;
			}
		}

		public static int TargetFrameRate
		{
			get
			{
				return s_TargetFrameRate;
			}

			// While not initialized the assignment is ignored and not stored. Reading
			// IsInitialized here may run setup first.
			set
			{
				if (IsInitialized)
				{
					s_TargetFrameRate = value;
					s_NativeBridge.SetTargetFrameRate(s_TargetFrameRate);
				}
			}
		}

		public static bool FrameSkipping
		{
			get
			{
				return s_FrameSkipping;
			}

			set
			{
				if (IsInitialized)
				{
					s_FrameSkipping = value;
					s_NativeBridge.SetFrameSkipping(s_FrameSkipping);
				}
			}
		}

		public static float VideoScale
		{
			get
			{
				return s_VideoScale;
			}

			set
			{
				// Clamped to the range 0.1 to 1, so 2 becomes 1 and 0.05 becomes 0.1. It is not
				// sent to the native side here; SetRecordingTexture reads it when a recording
				// texture is next assigned.
				s_VideoScale = Mathf.Min(1, Mathf.Max(value, 0.1f));
			}
		}

		public static int MinDiskSpaceRequired
		{
			get
			{
				return s_MinDiskSpaceRequired;
			}

			set
			{
				if (IsInitialized)
				{
					s_MinDiskSpaceRequired = value;
					s_NativeBridge.SetMinDiskSpaceRequired(s_MinDiskSpaceRequired);
				}
			}
		}

		public static bool RecordAudio
		{
			get
			{
				return s_RecordAudio;
			}

			set
			{
				if (IsInitialized)
				{
					s_RecordAudio = value;
					s_NativeBridge.SetRecordAudio(s_RecordAudio);
				}
			}
		}

		/// <summary>
		/// Runs the same source integration as StartRecording before preparing.
		/// </summary>
		public static void PrepareRecording()
		{
			if (IsInitialized && CheckIntegration())
				s_NativeBridge.PrepareRecording();
		}

		/// <summary>
		/// Finds or attaches the sources and caches them in statics, so only the first successful
		/// lookup does the work. Audio is optional: if none is found, RecordAudio is set to false,
		/// which also tells the native side, and audio is not searched again while it stays false.
		/// Returns true only when a video source exists.
		/// </summary>
		private static bool CheckIntegration() {
			// Only initialize AudioRecordingBase if not initialized
			if (RecordAudio && s_AudioRecordingBase == null) 
			{
				s_AudioRecordingBase = FindObjectOfType<AudioRecorderBase>();
				// Try automatic integration if AudioRecordingBase was not found (and RecordAudio is true)
				if (s_AudioRecordingBase == null)
				{
					Debug.Log("Automatic audio integration");
					// Attempt to use a UnityEngine.AudioListener
					AudioListener audioListener = FindObjectOfType<AudioListener>();
					// Attached to the listener's object so its OnAudioFilterRead receives the
					// audio output reaching that listener.
					if (audioListener) {
						s_AudioRecordingBase = audioListener.gameObject.AddComponent<AudioSourceRecorderBase>();
					}
				}
				// Disable audio recording if there's no audio
				if (s_AudioRecordingBase == null)
				{
					RecordAudio = false;
					Debug.Log("No recordable audio found, Recorder.RecordAudio was automatically set to false");
					Debug.Log("To record audio you must have one AudioListener or a custom audio recorder");
				}
			}

			// Only initialize VideoRecordingBase if not initialized
			if (s_VideoRecordingBase == null)
			{
				// Falls back to Camera.main, then to any camera. The new VirtualScreenBase both
				// feeds the recorder and keeps showing frames on screen.
				s_VideoRecordingBase = FindObjectOfType<VideoRecorderBase>();
				// Try automatic integration if VideoRecordingBase was not found
				if (s_VideoRecordingBase == null)
				{
					Debug.Log("Automatic video integration");
					Camera camera = Camera.main;
					if (!camera) {
						camera = FindObjectOfType<Camera>();
					}
					if (camera) {
						VirtualScreenBase virtualScreen = camera.gameObject.AddComponent<VirtualScreenBase>();
						virtualScreen.blitToRecorder = true;
						virtualScreen.blitToScreen = true;
						s_VideoRecordingBase = virtualScreen;
					}
				}
			}

			// Missing audio does not block recording, but missing video does.
			return s_VideoRecordingBase != null;
		}

		public static void StartRecording() 
		{
			if (IsInitialized && CheckIntegration())
				s_NativeBridge.StartRecording();
		}

		public static void PauseRecording() 
		{
			if (IsInitialized)
				s_NativeBridge.PauseRecording();
		}

		public static void ResumeRecording() 
		{
			if (IsInitialized)
				s_NativeBridge.ResumeRecording();
		}

		public static void StopRecording()
		{
			if (IsInitialized)
				s_NativeBridge.StopRecording();
		}

		/// <summary>
		/// This overload passes 0 as the identifier.
		/// </summary>
		public static bool SetHighlight(int priority, float preSeconds, float postSeconds)
		{
			if (IsInitialized)
				return s_NativeBridge.SetHighlight(priority, preSeconds, postSeconds, 0);
			return false;
		}

		public static bool SetHighlight(int priority, float preSeconds, float postSeconds, long identifier)
		{
			if (IsInitialized)
				return s_NativeBridge.SetHighlight(priority, preSeconds, postSeconds, identifier);
			return false;
		}

		/// <summary>
		/// Returns null rather than an empty array when not initialized or when there are no
		/// sessions. Otherwise the ids come back in native index order.
		/// </summary>
		public static long[] GetAllRecordingSessions()
		{
			if (!IsInitialized)
				return null;
			long[] sessions = null;
			long count = s_NativeBridge.GetSessionCount();
			if (count > 0)
			{
				sessions = new long[count];
				for (int i = 0; i < count; ++i)
				{
					long session = s_NativeBridge.GetSessionByIndex(i);
					sessions[i] = session;
				}
			}
			return sessions;
		}

		public static bool RemoveRecordingSession(long sessionIdentifier)
		{
			if (!IsInitialized)
				return false;
			return s_NativeBridge.RemoveSession(sessionIdentifier);
		}

		/// <summary>
		/// Returns 0 when not initialized.
		/// </summary>
		public static long GetLastRecordingSession()
		{
			if (!IsInitialized)
				return 0;
			return s_NativeBridge.GetLastRecordingSession();
		}

		public static void ExportRecordingSession(long sessionIdentifier)
		{
			if (IsInitialized)
				s_NativeBridge.ExportRecordingSession(sessionIdentifier);
		}

		public static void ExportRecordingSessionHighlights(long sessionIdentifier, float targetLength)
		{
			if (IsInitialized)
				s_NativeBridge.ExportRecordingSessionHighlights(sessionIdentifier, targetLength);
		}

		/// <summary>
		/// The enum is sent as its integer value: JPG 0, PNG 1.
		/// </summary>
		public static void ExportRecordingSessionThumbnail(long sessionIdentifier, int maxSideWidth, ThumbnailType type)
		{
			if (IsInitialized)
				s_NativeBridge.ExportRecordingSessionThumbnail(sessionIdentifier, maxSideWidth, (int)type);
		}

		/// <summary>
		/// The teardown event is issued before UninitializePlugin. IssuePluginEvent schedules it on
		/// the render thread rather than running it here.
		/// </summary>
		private void OnApplicationQuit() {
			if (IsInitialized)
			{
				GL.IssuePluginEvent(s_NativeBridge.GetIssuePluginEventPtr(), k_EventIdUninitializeGfx);
				s_NativeBridge.UninitializePlugin();
			}
		}

		/// <summary>
		/// Only in the editor and the macOS player, losing focus pauses and regaining focus
		/// resumes. The calls go straight to the native side whether or not a recording is active.
		/// </summary>
		private void OnApplicationFocus(bool focus) {
			if (IsInitialized)
			{
				bool isEditorOrMacOS = Application.isEditor || Application.platform == RuntimePlatform.OSXPlayer;
				if (isEditorOrMacOS) {
					if (focus)
						s_NativeBridge.ResumeRecording();
					else
						s_NativeBridge.PauseRecording();
				}
			}
		}

		/// <summary>
		/// The public delegates give handlers managed strings. Each internal Callback twin matches
		/// the native signature with an IntPtr path, which the Native methods convert.
		/// </summary>
		public delegate int CustomVideoBitrateDelegate(long sessionId, int width, int height, int frameRate);
		internal delegate int CustomVideoBitrateCallback(long sessionId, int width, int height, int frameRate);
		public delegate int CustomAudioBitrateDelegate(long sessionId, int sampleRate, int channelCount);
		internal delegate int CustomAudioBitrateCallback(long sessionId, int sampleRate, int channelCount);
		public delegate void RecordingStartedDelegate(long sessionId);
		internal delegate void RecordingStartedCallback(long sessionId);
		public delegate void RecordingStoppedDelegate(long sessionId);
		internal delegate void RecordingStoppedCallback(long sessionId);
		public delegate void RecordingPausedDelegate(long sessionId);
		internal delegate void RecordingPausedCallback(long sessionId);
		public delegate void RecordingResumedDelegate(long sessionId);
		internal delegate void RecordingResumedCallback(long sessionId);
		public delegate void RecordingExportedDelegate(long sessionId, String path, ErrorCode errorCode);
		internal delegate void RecordingExportedCallback(long sessionId, IntPtr filePath, ErrorCode errorCode);
		public delegate void HighlightsExportedDelegate(long sessionId, String path, ErrorCode errorCode);
		internal delegate void HighlightsExportedCallback(long sessionId, IntPtr filePath, ErrorCode errorCode);
		public delegate void ThumbnailExportedDelegate(long sessionId, String path, ErrorCode errorCode);
		internal delegate void ThumbnailExportedCallback(long sessionId, IntPtr filePath, ErrorCode errorCode);

		public enum ErrorCode
		{
			NoError = 0,
			NothingToExport = 1,
			InvalidSession = 2,
			RecordingFailed = 3
		}

		public enum ThumbnailType
		{
			JPG = 0,
			PNG = 1
		}

#endregion

#region RecordingBase

		/// <summary>
		/// Base for audio sources; subclasses push interleaved float samples through
		/// AppendInterleavedAudio.
		/// </summary>
		public abstract class AudioRecorderBase : MonoBehaviour {
			protected AudioRecorderBase() {}

			/// <summary>
			/// Checks only the cached flag through IsAlreadyInitialized, so this path never
			/// triggers lazy setup or creates the host object. Samples that arrive before
			/// initialization are dropped.
			/// </summary>
			protected void AppendInterleavedAudio(IntPtr buffer, int bufferLength, int numChannels, int sampleRate) {
				if (IsAlreadyInitialized)
				    s_NativeBridge.AppendInterleavedAudioData(buffer, bufferLength, numChannels, sampleRate);
			}

		}

		public class AudioSourceRecorderBase : AudioRecorderBase {
			private int m_SampleRate = 0;

			/// <summary>
			/// A sample rate below 8000 leaves m_SampleRate at 0, which turns OnAudioFilterRead
			/// into a no-op.
			/// </summary>
			private void Awake() {
				var config = AudioSettings.GetConfiguration();
				if (config.sampleRate >= 8000) {
					m_SampleRate = config.sampleRate;
				} else {
					Debug.Log("Only sample rate >= 8000 is supported");
				}
			}

			private void OnAudioFilterRead(float[] data, int channels) {
				if (m_SampleRate > 0) {
					// Pins the array so native code gets a stable address. The handle is freed
					// right after the call, so the pointer is only valid during it.
					GCHandle dataHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
					if (dataHandle.IsAllocated) {
						// The length counts floats across all channels. For example, 1024 frames
						// of stereo give 2048.
						AppendInterleavedAudio(dataHandle.AddrOfPinnedObject(), data.Length, channels, m_SampleRate);
						dataHandle.Free();
					}
				}
			}
		}

		/// <summary>
		/// Base for video sources; subclasses assign RecordingTexture and trigger blits each frame.
		/// </summary>
		public abstract class VideoRecorderBase : MonoBehaviour
		{
			private IntPtr m_RecordingTextureBlitPtr = IntPtr.Zero;

			private Texture m_RecordingTexture = null;

			protected VideoRecorderBase() {}

			/// <summary>
			/// The render event pointer is fetched once and cached. Reading it may trigger lazy
			/// setup, and it stays zero until setup succeeds.
			/// </summary>
			private IntPtr RecordingTextureBlitPtr {
				get {
					if (m_RecordingTextureBlitPtr == IntPtr.Zero && IsInitialized)
						m_RecordingTextureBlitPtr = s_NativeBridge.GetIssuePluginEventPtr();
					return m_RecordingTextureBlitPtr;
				}
			}

			protected Texture RecordingTexture {
				get {
					return m_RecordingTexture;
				}
				set {
					// Stored only when the native side accepted the texture.
					if (SetRecordingTexture(value)) {
						m_RecordingTexture = value;
					}
				}
			}

			/// <summary>
			/// Sends the current VideoScale along with the texture. Null clears the texture at
			/// scale 1.
			/// </summary>
			private bool SetRecordingTexture(Texture texture) {
				if (s_NativeBridge != null) {
					if (texture != null)
						return s_NativeBridge.SetRecordingTexture(texture.GetNativeTexturePtr(), texture.width, texture.height, s_VideoScale);
					else 
						return s_NativeBridge.SetRecordingTexture(IntPtr.Zero, 0, 0, 1.0f);
				}
				return false;
			}

			/// <summary>
			/// Issues the blit event immediately. The command buffer variant only records it, so it
			/// fires when that buffer executes.
			/// </summary>
			protected void BlitRecordingTexture() {
				if (RecordingTextureBlitPtr != IntPtr.Zero)
					GL.IssuePluginEvent(RecordingTextureBlitPtr, k_EventIdBlitFrame);
			}

			protected void CommandBufferBlitRecordingTexture(CommandBuffer commandBuffer) {
				if (commandBuffer != null && RecordingTextureBlitPtr != IntPtr.Zero)
					commandBuffer.IssuePluginEvent(RecordingTextureBlitPtr, k_EventIdBlitFrame);
			}
		}

		/// <summary>
		/// Makes its camera render into a static screen-sized texture instead of the screen and
		/// hands that texture to the recorder. A camera command buffer then fires the blit event
		/// after everything has rendered. A single shared ScreenBlitCamera draws the texture back
		/// to the screen, and all instances share the textures and that helper camera.
		/// </summary>
		[RequireComponent(typeof(Camera))]
		public class VirtualScreenBase : VideoRecorderBase
		{
			protected static RenderTexture s_RenderTexture = null;

			protected static RenderTexture s_OldRenderTexture = null;

			private Camera m_Camera;

			private static VirtualScreenBase.ScreenBlitCamera s_ScreenBlitCamera;

			private CommandBuffer m_CommandBuffer;

			/// <summary>
			/// These private flags remember which public flag values were last applied, so Update
			/// rebuilds bindings only when a flag changes.
			/// </summary>
			private bool mBlitToRecorder = false;

			public bool blitToRecorder = false;

			private bool mBlitToScreen = false;

			public bool blitToScreen = false;

			/// <summary>
			/// Set in OnApplicationQuit; it stops texture creation and makes Update return early.
			/// </summary>
			private bool m_IsQuitting = false;

			/// <summary>
			/// If the camera already has a target texture, no texture is created here.
			/// </summary>
			private void Awake() {
				m_Camera = GetComponent<Camera>();
				if (m_Camera) {
					if (m_Camera.targetTexture == null) {
						CreateRecordingTexture();
					}
					else {
						Debug.Log("Virtual Screen not enabled for " + gameObject.name + ". It already renders to a texture.");
					}
				}
			}

			/// <summary>
			/// The helper camera is destroyed only if no other VirtualScreenBase remains. The
			/// shared textures are released only while quitting, because they are static and shared
			/// by every instance.
			/// </summary>
			private void OnDestroy() {
				m_Camera.targetTexture = null;
				RemoveCommandBuffer();
				if (s_ScreenBlitCamera != null) {
					VirtualScreenBase[] virtualScreenBases = FindObjectsOfType<VirtualScreenBase>();
					if (virtualScreenBases == null || virtualScreenBases.Length < 1 || (virtualScreenBases.Length == 1 && virtualScreenBases[0] == this))
						DestroyScreenBlitCamera();
				}
				if (m_IsQuitting) {
					if (DestroyRecordingTexture(s_RenderTexture)) {
						s_RenderTexture = null;
					}
					if (DestroyRecordingTexture(s_OldRenderTexture)) {
						s_OldRenderTexture = null;
					}
				}
			}

			private static void DestroyScreenBlitCamera() {
				if (s_ScreenBlitCamera != null) {
					GameObject.Destroy(s_ScreenBlitCamera.gameObject);
					s_ScreenBlitCamera = null;
				}
			}
			
			private void CreateRecordingTexture() {
				if (m_IsQuitting)
					return;

				// Recreated when missing or when the screen size changed, for example from
				// 1920x1080 to 1080x1920. The replaced texture is parked in s_OldRenderTexture
				// until LateUpdate, after Update has rebound cameras to the new one.
				if (s_RenderTexture == null || s_RenderTexture.width != Screen.width || s_RenderTexture.height != Screen.height) {
					s_OldRenderTexture = s_RenderTexture;
					s_RenderTexture = new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.Default);
					s_RenderTexture.Create();
				}
			}

			/// <summary>
			/// One helper camera serves every instance, and it is retargeted to the camera passed
			/// most recently.
			/// </summary>
			private static void UpdateScreenBlitCamera(Camera camera) {
				if (s_ScreenBlitCamera == null) {
					GameObject go = new GameObject("NextGenRecorder.ScreenBlitCamera");
					// Uses this object's own ID, so it does not depend on the recorder host
					// object existing yet.
					go.name += go.GetInstanceID();
					s_ScreenBlitCamera = go.AddComponent<VirtualScreenBase.ScreenBlitCamera>();
					DontDestroyOnLoad(go);
				}

				s_ScreenBlitCamera.UpdateCamera(camera);
			}

			/// <summary>
			/// Returns true only when a texture was destroyed, so the caller knows to clear its
			/// static field.
			/// </summary>
			private bool DestroyRecordingTexture(RenderTexture texture) {
				if (texture == null)
					return false;
				texture.Release();
				GameObject.Destroy(texture);
				return true;
			}

			/// <summary>
			/// Rebuilt from scratch each time. With blitToRecorder off, no buffer remains on the
			/// camera.
			/// </summary>
			private void UpdateCommandBuffer() {
				RemoveCommandBuffer();
				if (blitToRecorder) {
					m_CommandBuffer = new CommandBuffer();
					m_CommandBuffer.name = "Next Gen Recorder Blit";
					CommandBufferBlitRecordingTexture(m_CommandBuffer);
					m_Camera.AddCommandBuffer(CameraEvent.AfterEverything, m_CommandBuffer);
				}
			}

			private void RemoveCommandBuffer() {
				if (m_CommandBuffer != null) {
					m_Camera.RemoveCommandBuffer(CameraEvent.AfterEverything, m_CommandBuffer);
					m_CommandBuffer = null;
				}
			}

			/// <summary>
			/// Order matters: resize the texture, retarget the camera, and only then pass the
			/// texture to the recorder and refresh both blit paths. A retarget forces all of these
			/// refreshes even if no flag changed.
			/// </summary>
			private void Update() {
				if (!IsActive)
					return;
					
				CreateRecordingTexture();

				bool bindTargetTexture = BindTargetTexture();
				bool bindScreenToRecorder = blitToRecorder != mBlitToRecorder;
				bool bindRecordingToScreen = blitToScreen != mBlitToScreen;

				if (bindTargetTexture)
					BindRecordingTexture();
				if (bindTargetTexture || bindScreenToRecorder) {
					UpdateCommandBuffer();
					mBlitToRecorder = blitToRecorder;
				}
				if (bindTargetTexture || bindRecordingToScreen) {
					if (blitToScreen) {
						UpdateScreenBlitCamera(m_Camera);
					} else if (s_ScreenBlitCamera != null && s_ScreenBlitCamera.sourceCamera == m_Camera) {
						DestroyScreenBlitCamera();
					}
					mBlitToScreen = blitToScreen;
				}
			}
			
			/// <summary>
			/// Returns true when the target texture changed, which tells Update to refresh the
			/// dependent bindings.
			/// </summary>
			private bool BindTargetTexture() {
				if (m_Camera.targetTexture != s_RenderTexture) {
					m_Camera.targetTexture = s_RenderTexture;
					return true;
				}
				return false;
			}
			
			private void BindRecordingTexture() {
				if (RecordingTexture != s_RenderTexture) {
					RecordingTexture = s_RenderTexture;
				}
			}

			private bool IsActive {
				get {
					return s_RenderTexture != null && !m_IsQuitting;
				}
			}

			/// <summary>
			/// Destroys the texture replaced earlier this frame, once every Update has had the
			/// chance to rebind to the new one.
			/// </summary>
			private void LateUpdate() {
				if (DestroyRecordingTexture(s_OldRenderTexture)) {
					s_OldRenderTexture = null;
				}
			}

			/// <summary>
			/// Detaches the camera and blocks further texture creation. OnDestroy then releases the
			/// shared textures because m_IsQuitting is set.
			/// </summary>
			private void OnApplicationQuit() {
				m_Camera.targetTexture = null;

				m_IsQuitting = true;
			}

#region ScreenBlitCamera

			// Private class used to blit to the screen.
			[RequireComponent(typeof(Camera))]
			private class ScreenBlitCamera : MonoBehaviour 
			{
				private Camera m_Camera;

				private Camera m_SourceCamera;

				private CommandBuffer m_CommandBuffer;

				private Texture m_Texture;

				private void Awake() {
					m_Camera = GetComponent<Camera>();
				}
				
				/// <summary>
				/// Rebuilds the command buffer only when the texture actually changes. A non-null
				/// texture is blitted to the camera target after everything else; null leaves no
				/// buffer.
				/// </summary>
				private Texture Texture
				{
					get {
						return m_Texture;
					}

					set {
						if (m_Texture != value) {
							if (m_CommandBuffer != null) {
								m_Camera.RemoveCommandBuffer(CameraEvent.AfterEverything, m_CommandBuffer);
								m_CommandBuffer = null;
							}
							m_Texture = value;
							if (m_Texture != null) {
								RenderTargetIdentifier cameraTarget = new RenderTargetIdentifier(BuiltinRenderTextureType.CameraTarget);
								m_CommandBuffer = new CommandBuffer();
								m_CommandBuffer.name = "Next Gen Recorder Screen Blit";
								m_CommandBuffer.Blit(m_Texture, cameraTarget);
								m_Camera.AddCommandBuffer(CameraEvent.AfterEverything, m_CommandBuffer);
							}
						}
					}
				}

				internal void UpdateCamera(Camera camera) {
					if (camera != null) {
						m_SourceCamera = camera;
						UpdateCamera();
					}
				}

				/// <summary>
				/// A culling mask of 0 and no clearing mean the helper draws no scene objects and
				/// keeps existing pixels, adding only its blit. A depth of source plus 0.001 makes
				/// it render right after the source, so a source at 0 gives 0.001. Each property is
				/// written only when it differs.
				/// </summary>
				private void UpdateCamera() {
					if (m_SourceCamera) {
						if (m_Camera.allowMSAA) {
							m_Camera.allowMSAA = false;
						}
						if (m_Camera.cullingMask != 0) {
							m_Camera.cullingMask = 0;
						}
						if (m_Camera.clearFlags != CameraClearFlags.Nothing) {
							m_Camera.clearFlags = CameraClearFlags.Nothing;
						}
						float depth = m_SourceCamera.depth + 0.001f;
						if (m_Camera.depth != depth) {
							m_Camera.depth = depth;
						}

						// Picks up the source camera's current target, so a recreated screen
						// texture is followed the next time UpdateCamera runs.
						Texture = m_SourceCamera.targetTexture;
					}
				}

				internal Camera sourceCamera {
					get {
						return m_SourceCamera;
					}
				}

				/// <summary>
				/// Detaches the screen blit buffer from the helper camera as it is destroyed.
				/// </summary>
				private void OnDestroy() {
					if (m_CommandBuffer != null) {
						m_Camera.RemoveCommandBuffer(CameraEvent.AfterEverything, m_CommandBuffer);
						m_CommandBuffer = null;
					}
				}
			}

#endregion

		}

#endregion
	}
}
