/*
 * Declares a screen recording contract: a support check, setup from a RecorderConfig, recording
 * and broadcast control, and playback, thumbnail, clip search, sharing and URL. ReplayQuality
 * lists recording quality levels.
 */
using UnityEngine;
using System;

public interface IVideoRecorder 
{
    bool IsSupported();
    void Initialize(RecorderConfig recorderConfig);  
    void SetMetaData();
    void PlayLastRecording(Action videoEncodingStarted = null, Action videoEncodingFinished = null);  
    void StartRecording();
    void StopRecording();
    void PauseRecording();
    void ResumeRecording();
    void StartBroadcasting();
    void StopBroadcasting();
    Sprite GetThumbnail();
    void GetClips(string searchQuery, Action callback);    
    void Share();
    string GetVideoURL();      
}

public enum ReplayQuality
{
    Disabled,
    Low,
    Medium,
    High,
    Ultra,
    Custom
}
