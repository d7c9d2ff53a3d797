using System.Collections.Generic;
using System.IO;
using renrilix.NextGenRecorder;
using UnityEngine;
using Xunit;

public class RecorderTests
{
    readonly List<string> m_Events = new List<string>();
    /// <summary>
    /// Each export's path paired with its error code.
    /// </summary>
    readonly List<KeyValuePair<string, Recorder.ErrorCode>> m_Exports = new List<KeyValuePair<string, Recorder.ErrorCode>>();

    void NewRun(string platform = "OSXPlayer")
    {
        World.NewRun(platform);
        // Events are logged as "started <id>" so their order and session ids can be compared.
        Recorder.RecordingStarted += id => m_Events.Add("started " + id);
        Recorder.RecordingStopped += id => m_Events.Add("stopped " + id);
        Recorder.RecordingPaused += id => m_Events.Add("paused " + id);
        Recorder.RecordingResumed += id => m_Events.Add("resumed " + id);
        Recorder.RecordingExported += (id, path, error) => m_Exports.Add(new KeyValuePair<string, Recorder.ErrorCode>(path, error));
        // Tagged so Camera.main finds it.
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
    }

    [Fact]
    public void RecordsStopsAndExportsTheLastSession()
    {
        NewRun();
        // A requirement of 1 keeps free disk space from stopping the recording.
        Recorder.MinDiskSpaceRequired = 1;
        Recorder.StartRecording();
        World.Frames(30);
        Recorder.StopRecording();
        long session = Recorder.GetLastRecordingSession();
        Recorder.ExportRecordingSession(session);
        // The export reports only on a later frame, not inside the call.
        Assert.Empty(m_Exports);

        World.Frames(1);

        Assert.Equal(new[] { "started " + session, "stopped " + session }, m_Events);
        Assert.Single(m_Exports);
        Assert.Equal(Recorder.ErrorCode.NoError, m_Exports[0].Value);
        Assert.True(File.Exists(m_Exports[0].Key));
        Assert.StartsWith("NextGenRecorder", Object.FindObjectOfType<Recorder>().name);
    }

    [Fact]
    public void ExportReportsAnUnknownSessionAndASessionWithNothingRecorded()
    {
        NewRun();
        Recorder.MinDiskSpaceRequired = 1;
        Recorder.StartRecording();
        Recorder.StopRecording();
        Recorder.ExportRecordingSession(Recorder.GetLastRecordingSession());
        // The session after the last one was never recorded. Reports come in call order, and both
        // have a null path.
        Recorder.ExportRecordingSession(Recorder.GetLastRecordingSession() + 1);
        World.Frames(1);

        Assert.Equal(new[] { Recorder.ErrorCode.NothingToExport, Recorder.ErrorCode.InvalidSession }, m_Exports.ConvertAll(e => e.Value));
        Assert.All(m_Exports, e => Assert.Null(e.Key));
    }

    [Fact]
    public void OnAnUnsupportedPlatformThePluginIsNotInitialised()
    {
        // On Android the recorder does nothing: no events, no sessions and no Recorder object.
        NewRun("Android");
        Recorder.StartRecording();
        World.Frames(5);
        Recorder.StopRecording();

        Assert.False(Recorder.IsSupported);
        Assert.False(Recorder.IsRecording);
        Assert.Equal(0, Recorder.GetLastRecordingSession());
        Assert.Null(Recorder.GetAllRecordingSessions());
        Assert.Empty(m_Events);
        Assert.Null(Object.FindObjectOfType<Recorder>());
    }

    [Fact]
    public void OnMacOSLosingFocusPausesTheRecordingAndRegainingItResumes()
    {
        NewRun();
        Recorder.MinDiskSpaceRequired = 1;
        Recorder.StartRecording();
        World.Frames(1);
        PlayerLoop.SetFocus(false);
        // Losing focus pauses at once. The resume is checked only after a frame.
        Assert.True(Recorder.IsPaused);
        PlayerLoop.SetFocus(true);
        World.Frames(1);

        Assert.False(Recorder.IsPaused);
        // The first session of a fresh run has id 1.
        Assert.Equal(new[] { "started 1", "paused 1", "resumed 1" }, m_Events);
    }
}
