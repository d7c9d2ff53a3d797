using UnityEngine;
using UnityEngine.Rendering;

namespace renrilix.NextGenRecorder {
    /// <summary>
    /// Native bridge interface that defines the interactions between
    /// Unity and the DLL in which most of the recording logic resides.
    /// Not all methods are implemented for all platforms.
    /// </summary>
    interface INativeBridge{
        /// <summary>
        /// Checks whether or not the current platform and hardware support recording
        /// </summary>
        /// <returns>true if hardware supports recording</returns>
        bool IsRecordingSupported();

        /// <summary>
        /// Checks whether or not the current platform is ready to accept 'start' commands
        /// </summary>
        /// <returns>true if ready to record</returns>
        bool IsReadyForRecording();

        /// <summary>
        /// Checks whether or not the current platform is currently recording
        /// </summary>
        /// <returns>true if currently recording</returns>
        bool IsRecording();

        /// <summary>
        /// Sets the target frame rate for recording
        /// </summary>
        /// <param name="frameRate">frame rate to record at</param>
        void SetTargetFrameRate(int frameRate);

        /// <summary>
        /// Set to true to skip encoding new frames when native encoder
        /// is busy. When false, recording FPS is artificially restrained
        /// to maintain consistency - playback might be weird
        /// </summary>
        /// <param name="skipFrames">if frames should be skipped</param>
        void SetFrameSkipping(bool skipFrames);

        /// <summary>
        /// Sets the minimum required disk space for recording
        /// </summary>
        /// <param name="megaBytes">megabytes required for recording</param>
        void SetMinDiskSpaceRequired(int megaBytes);

        /// <summary>
        /// Turns audio capture on or off for the recording. When enabled, audio reaches the native
        /// encoder through AppendInterleavedAudioData, so that call only matters while this is on.
        /// </summary>
        void SetRecordAudio(bool audioEnabled);

        /// <summary>
        /// Checks to verify that the current recording is paused
        /// </summary>
        /// <returns>true if paused</returns>
        bool IsPaused();

        /// <summary>
        /// Prepares the native encoder to record
        /// </summary>
        void PrepareRecording();

        /// <summary>
        /// Initiates a recording
        /// </summary>
        void StartRecording();

        /// <summary>
        /// Pauses a current recording
        /// </summary>
        void PauseRecording();

        /// <summary>
        /// Resumes a paused recording
        /// </summary>
        void ResumeRecording();

        /// <summary>
        /// Stops the recording
        /// </summary>
        void StopRecording();

        /// <summary>
        /// Gets a pointer to the plugin event
        /// </summary>
        /// <returns>a pointer to the event</returns>
        System.IntPtr GetIssuePluginEventPtr();

        /// <summary>
        /// Returns the native entry point that the engine calls when the rendering plugin is
        /// loaded. It is passed as the first argument of RegisterRenderingPlugin.
        /// </summary>
        System.IntPtr GetUnityPluginLoadPtr();

        /// <summary>
        /// Returns the native entry point that the engine calls when the rendering plugin is
        /// unloaded. It is passed as the second argument of RegisterRenderingPlugin.
        /// </summary>
        System.IntPtr GetUnityPluginUnloadPtr();
     
        /// <summary>
        /// Registers the native rendering plugin using the load pointer first and the unload
        /// pointer second, as GetUnityPluginLoadPtr and GetUnityPluginUnloadPtr return them.
        /// Swapping the two would hand the engine the wrong entry point for each event. Returns
        /// true if registration succeeded.
        /// </summary>
        bool RegisterRenderingPlugin(System.IntPtr lPtr, System.IntPtr ulPtr);

        /// <summary>
        /// Sets the recording texture of type IntPtr
        /// </summary>
        /// <param name="ptr">the recording texture</param>
        /// <param name="width">texture width</param>
        /// <param name="height">texture height</param>
        /// <param name="scale">Recording Scale</param>
        /// <returns>true if succeed</returns>
        bool SetRecordingTexture(System.IntPtr ptr, int width, int height, float scale);

        /// <summary>
        /// Sets the watermark texture of type IntPtr
        /// </summary>
        /// <param name="ptr">the watermark texture</param>
        /// <param name="width">texture width</param>
        /// <param name="height">texture height</param>
        /// <returns>true if succeed</returns>
        bool SetWatermarkTexture(System.IntPtr ptr, int width, int height);

        /// <summary>
        /// Initializes the native plugin with the renderer type and callbacks
        /// </summary>
        /// <param name="rendererType">Renderer Type</param>
        /// <param name="startedCallback">Started Callback</param>
        /// <param name="stoppedCallback">Stopped Callback</param>
        /// <param name="pausedCallback">Paused Callback</param>
        /// <param name="resumedCallback">Resumed Callback</param>
        /// <param name="recordingExportedCallback">Recording Exported Callback</param>
        /// <param name="highlightsExportedCallback">Highlights Exported Callback</param>
        /// <param name="thumbnailExportedCallback">Thumbnail Exported Callback</param>
        /// <param name="customVideoBitrate">Custom Video Bitrate Callback</param>
        /// <param name="customAudioBitrate">Custom Audio Bitrate Callback</param>
        /// <returns>true if succeed</returns>
        bool InitializePlugin(
            GraphicsDeviceType rendererType,
            Recorder.RecordingStartedCallback startedCallback,
            Recorder.RecordingStoppedCallback stoppedCallback,
            Recorder.RecordingPausedCallback pausedCallback,
            Recorder.RecordingResumedCallback resumedCallback,
            Recorder.RecordingExportedCallback recordingExportedCallback,
            Recorder.HighlightsExportedCallback highlightsExportedCallback,
            Recorder.ThumbnailExportedCallback thumbnailExportedCallback,
            Recorder.CustomVideoBitrateCallback customVideoBitrate,
            Recorder.CustomAudioBitrateCallback customAudioBitrate
        );

        /// <summary>
        /// Appends interleaved audio data to the native encoder
        /// </summary>
        /// <param name="buffer">audio buffer</param>
        /// <param name="bufferLength">buffer length</param>
        /// <param name="numChannels">number of channels getting sent</param>
        /// <param name="sampleRate">sample rate</param>
        void AppendInterleavedAudioData(System.IntPtr buffer, int bufferLength, int numChannels, int sampleRate);


        /// <summary>
        /// Resets the plugin's state
        /// </summary>
        void UninitializePlugin();

        /// <summary>
        /// Sets a moment to be saved in the highlights if requested
        /// </summary>
        /// <param name="priority">Priority for clips.</param>
        /// <param name="preSeconds">Seconds to be included in the highlights before the moment</param>
        /// <param name="postSeconds">Seconds to be included in the highlights after the moment</param>
        /// <param name="identifier">Session identifier</param>
        /// <returns>boolean representing the success of the request</returns>
        bool SetHighlight(int priority, float preSeconds, float postSeconds, long identifier);

        /// <summary>
        /// Gets the last recording session identifier
        /// </summary>
        /// <returns>the session identifier</returns>
        long GetLastRecordingSession();

        /// <summary>
        /// Gets the session identifier of a recording session at a given index
        /// </summary>
        /// <param name="index">Index position for the recording session</param>
        /// <returns>the session identifier</returns>
        long GetSessionByIndex(int index);
    
        /// <summary>
        /// Gets the amount of sessions currently available
        /// </summary>
        /// <returns>Session amount available in the system</returns> 
        int GetSessionCount();

        /// <summary>
        /// Should remove a recording session from the cache
        /// </summary>
        /// <param name="sessionIdentifier"> Session identifier </param>
        bool RemoveSession(long sessionIdentifier);

        /// <summary>
        /// Exports the specified recording session.
        /// </summary>
        /// <param name="sessionIdentifier">Session identifier.</param>
        void ExportRecordingSession(long sessionIdentifier);

        /// <summary>
        /// Exports the recording session Highlights if available.
        /// </summary>
        void ExportRecordingSessionHighlights(long sessionIdentifier, float targetLength);

        /// <summary>
        /// Exports the thumbnail of the recording session.
        /// </summary>
        /// <param name="sessionIdentifier">Session identifier.</param>
        /// <param name="maxSideWidth">Maximum side width.</param>
        /// <param name="type">Type of thumbnail.</param>
        void ExportRecordingSessionThumbnail(long sessionIdentifier, int maxSideWidth, int type);

        /// <summary>
        /// Gets DLL version at a given level
        /// </summary>
        /// <param name="level">Level at which version is specified</param>
        /// <returns>DLL version</returns>
        int GetVersion(int level);

    }
}
