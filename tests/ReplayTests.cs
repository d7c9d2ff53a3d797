using System.IO;
using System.Reflection;
using renrilix.NextGenRecorder;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Xunit;

public class ReplayTests
{
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    // What ReplayScene holds: the replay canvas with its player and the recorder's virtual screen.
    static void BuildReplayScene(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != "ReplayScene") return;
        var canvas = new GameObject("ReplayCanvas");
        canvas.SetActive(false);
        RecordingPlayer player = canvas.AddComponent<RecordingPlayer>();
        Set(player, "_videoPlayer", canvas.AddComponent<VideoPlayer>());
        Set(player, "_slider", canvas.AddComponent<UnityEngine.UI.Slider>());
        Set(player, "_playButton", new GameObject("Play"));
        Set(player, "_pauseButton", new GameObject("Pause"));
        canvas.AddComponent<ReplayVirtualScreenCreator>();
        canvas.SetActive(true);
    }

    [Fact]
    public void AnExportedRecordingIsPlayedInTheReplaySceneFromItsPath()
    {
        World.NewRun();
        // The plug-in keeps its state in statics, as it would for one run of the player.
        foreach (string field in new[] { "s_Supported", "s_NativeBridge", "s_Initialized", "m_GameObject" })
            typeof(Recorder).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        SceneManager.sceneLoaded += BuildReplayScene;
        Recorder.MinDiskSpaceRequired = 1;
        var recorder = new DorvarixRecorder();
        recorder.Initialize(new RecorderConfig());
        recorder.StartRecording();
        World.Frames(30);
        recorder.StopRecording();

        recorder.PlayLastRecording();
        World.Frames(3);

        GameObject canvas = GameObject.Find("ReplayCanvas");
        Assert.NotNull(canvas);
        Assert.True(File.Exists(recorder.GetVideoURL()));
        Assert.Equal(recorder.GetVideoURL(), canvas.GetComponent<VideoPlayer>().url);
        Assert.NotNull(canvas.GetComponent<VirtualScreen>());
    }
}
