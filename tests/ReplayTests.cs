using System.IO;
using renrilix.NextGenRecorder;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Xunit;

public class ReplayTests
{
    // What ReplayScene holds: the replay canvas with its player and the recorder's virtual screen.
    static void BuildReplayScene(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != "ReplayScene") return;
        var canvas = new GameObject("ReplayCanvas");
        canvas.SetActive(false);
        RecordingPlayer player = canvas.AddComponent<RecordingPlayer>();
        World.Set(player, "_videoPlayer", canvas.AddComponent<VideoPlayer>());
        World.Set(player, "_slider", canvas.AddComponent<UnityEngine.UI.Slider>());
        World.Set(player, "_playButton", new GameObject("Play"));
        World.Set(player, "_pauseButton", new GameObject("Pause"));
        canvas.AddComponent<ReplayVirtualScreenCreator>();
        canvas.SetActive(true);
    }

    [Fact]
    public void AnExportedRecordingIsPlayedInTheReplaySceneFromItsPath()
    {
        World.NewRun();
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
