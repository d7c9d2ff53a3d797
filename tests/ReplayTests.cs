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
        // sceneLoaded fires for every scene, so only ReplayScene is filled.
        if (scene.name != "ReplayScene") return;
        var canvas = new GameObject("ReplayCanvas");
        // Inactive until the player's fields are set, so it wakes with them.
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
    public void AMatchIsRecordedThroughTheRecordingManagerAndItsReplayPlaysFromTheExportedPath()
    {
        World.NewRun();
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        // Registered before the match so ReplayScene is built when the replay loads it.
        SceneManager.sceneLoaded += BuildReplayScene;
        Recorder.MinDiskSpaceRequired = 1;
        // A match with a time limit, in the arena the "Game" scene holds.
        GameManager.MatchSettings settings = SingletonBase<GameManager>.Instance.matchSettings;
        settings.level = 2;
        settings.demoMode = true;
        // A short timer so the match ends before the replay is asked for.
        settings.timer = 0.5f;
        // Same id as settings.level, so this is the arena of the match.
        new GameObject("Arena").AddComponent<Arena>().id = 2;
        new GameObject(Loader.SCENE_MANAGER_NAME).AddComponent<BaseScene>();
        World.Frames(60);

        new GameObject("ReplayDrone").AddComponent<DroneReplay>().WatchReplay();
        World.Frames(3);

        string path = RecordingManager.Instance.VideoRecorder.GetVideoURL();
        GameObject canvas = GameObject.Find("ReplayCanvas");
        Assert.NotNull(canvas);
        Assert.True(File.Exists(path));
        // The replay plays the recorder's exported file.
        Assert.Equal(path, canvas.GetComponent<VideoPlayer>().url);
        Assert.NotNull(canvas.GetComponent<VirtualScreen>());
    }
}
