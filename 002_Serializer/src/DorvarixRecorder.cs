using UnityEngine;
using UnityEngine.SceneManagement;

using renrilix.NextGenRecorder;
using renrilix.NextGenRecorder.Sharing;

using UnityEngine.Events;

/// <summary>
/// IVideoRecorder backed by NextGenRecorder. A successful export stores the file path and
/// additively loads ReplayScene, whose RecordingPlayer then asks this recorder to play that path.
/// </summary>
public class DorvarixRecorder : IVideoRecorder
{ 
    int fullHDWidth = 1920;
    
    private string _videoPath = "";
    private RecorderConfig _recorderConfig;
    
    public RecorderConfig RecorderConfig
    {
        get { return _recorderConfig; }
        private set { _recorderConfig = value; }
    }
    
    public bool IsSupported()
    {
        return Recorder.IsSupported;
    }

    public void Initialize(RecorderConfig recorderConfig)
    {
        RecorderConfig = recorderConfig;
        // ### initialize the video recording and set some configurations ###

        // some settings
        // subscribe to the RecordingExported event. This event invokes a function when the exporting of the recorded clip has finished.
        Recorder.RecordingExported += RecordingExported;
        
        // we want to check when its too much to handle for mobile (cause of framerate drops)
        if (Application.targetFrameRate <= 0 || Application.targetFrameRate > RecorderConfig.TargetFrameRate)
        {
            // requested recording frame rate is lower than Unity main thread frame rate, so we enable frame skipping
            Recorder.TargetFrameRate = RecorderConfig.TargetFrameRate;
            Recorder.FrameSkipping = true;
        }
        else
        {
            // disable frame skipping because we record every main loop in der Unity main thread
            Recorder.TargetFrameRate = Application.targetFrameRate;
            Recorder.FrameSkipping = false;
        }

        // set video scale 
        Recorder.VideoScale = RecorderConfig.VideoScale;
        
        //In case FullHD is still to much for Mobile (Android worked with FullHD)
        if (Mathf.Max(Screen.width, Screen.height) > fullHDWidth)
        {
            // Overrides the configured VideoScale set just above. If the longer screen side
            // exceeds 1920 px it records at half size, e.g. 2560x1440 gives 1280x720; otherwise it
            // records at full size.
            Recorder.VideoScale = 0.5f;
        }
        else
        {
            Recorder.VideoScale = 1;
        }
        
        
        
        // subscribe a method to CustomVideoBitrate delegate. This delegate enables to set recorder's video bit depth from script.
        Recorder.CustomVideoBitrate = MyCustomVideoBitrate;

        Debug.Log("###RECORDING: " + 
            "videoScale: " + Recorder.VideoScale 
            + " screenResolution: " + Screen.width + "x" +  Screen.height
            + " targetFrameRate: " + Recorder.TargetFrameRate
            + " motionFactor: " + RecorderConfig.MotionFactor);
    }
    
    /// <summary>
    /// Bitrate in bits per second: 0.07 bits per pixel per frame, times MotionFactor, rounded to
    /// whole thousands. E.g. 30 fps, 1920x1080, MotionFactor 1 gives 4354.56, rounded to 4355, so
    /// 4,355,000.
    /// </summary>
    private int MyCustomVideoBitrate(long sessionId, int width, int height, int frameRate)
    {
        return Mathf.RoundToInt(frameRate * width * height * RecorderConfig.MotionFactor * 0.07f * 0.001f) * 1000;
    }

    // method to be called when RecordingExported event invokes
    private void RecordingExported(long sessionId, string path, Recorder.ErrorCode errorCode)
    {
        // This method is called once video recording export operation is completed.
        // path is the file name and location of the video recording file
        // error indicates if there were a problem with the export operation

        if (errorCode == Recorder.ErrorCode.NoError)
        {
            // Video exoport succeeded

            _videoPath = path;
            // _videoPath must be set before this load, because the loaded RecordingPlayer raises
            // ReplayUIOpened in Start and PlayReplay reads the path then.
            SceneManager.LoadSceneAsync("ReplayScene", LoadSceneMode.Additive);
        }
        else
        {
            // Video export failed
            // Use error codes to troubleshoot
            Debug.Log("DorvarixRecorder: Recording exporting failed! with Error: " + errorCode);
        }
    }

    public void SetMetaData()
    {

    }

    /// <summary>
    /// Requires an active object named ReplayCanvas that carries a RecordingPlayer, which
    /// ReplayScene provides once loaded.
    /// </summary>
    private void PlayReplay()
    {
        
        // Get UI
        RecordingPlayer player = GameObject.Find("ReplayCanvas").GetComponent<RecordingPlayer>();

        Debug.Log($"Video Path: {_videoPath}");
        player.SetVideoURL(_videoPath);
        player.PlayRecording();
        
    }

    public void StartRecording()
    {
        if (!IsSupported())
            return;
        // A recording session can be started using Recorder.StartRecording() method.
        Recorder.StartRecording();


        // Removing before adding keeps exactly one subscription per handler across repeated
        // recordings. The hooks are only set when recording is supported.
        RecordingPlayer.ReplayUIOpened -= PlayReplay;
        RecordingPlayer.ReplayUIOpened += PlayReplay;
        RecordingPlayer.ReplayUIShareClicked -= Share;
        RecordingPlayer.ReplayUIShareClicked += Share;
    }

    public void StopRecording()
    {
        if (!IsSupported())
            return;
        
        // To stop recording session use Recorder.StopRecording()
        Recorder.StopRecording();
    }

    public void PauseRecording()
    {
        if (!IsSupported())
            return;
        // The recording session can be paused using Recorder.PauseRecording()
        Recorder.PauseRecording();
    }

    public void ResumeRecording()
    {
        if (!IsSupported())
            return;
        
        // The recording session can be resumed after pausing using Recorder.ResumeRecording()
        Recorder.ResumeRecording();
    }

    public void StartBroadcasting()
    {

    }

    public void StopBroadcasting()
    {

    }

    public Sprite GetThumbnail()
    {
        return null;
    }

    
    public void GetClips(string searchQuery, System.Action callback)
    {


    }


    public void Share()
    {
        // An empty path means no export has succeeded yet on this instance.
        if (_videoPath == "")
        {
            Debug.Log("DorvarixRecorder: Video path is empty!");
            return;
        }
        
        Sharing.ShowShareSheet(_videoPath);
    }

    /// <summary>
    /// Playback starts through the export: on success RecordingExported loads ReplayScene.
    /// videoEncodingStarted fires right after the export request, not when encoding begins.
    /// </summary>
    public void PlayLastRecording(System.Action videoEncodingStarted = null, System.Action videoEncodingFinished = null)
    {
        Recorder.ExportRecordingSession(Recorder.GetLastRecordingSession());
        videoEncodingStarted?.Invoke();
    }

    /// <summary>
    /// Returns an empty string, with only a log, when nothing has been exported.
    /// </summary>
    public string GetVideoURL()
    {
        if (_videoPath == "")
        {
            Debug.Log("DorvarixRecorder: Video path is empty!");
        }
        
        return _videoPath;
    }
}
