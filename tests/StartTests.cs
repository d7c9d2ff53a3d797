using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    static GameManager Game { get { return GameManager.Instance; } }

    [Fact]
    public void TheStartLoadsThePlayerDataInitialisesTheManagersAndOpensTheFirstMenu()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(30);

        Assert.True(Game.FirstRun);
        // The first run is session 1.
        Assert.Equal(1, Game.PlayerData.sessionNumber);
        Assert.Equal(Game.PlayfabManager.playfabId, Game.PlayerData.playfabID);
        Assert.NotNull(Game.PlayerData.playfabID);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<InputManager>());
        Assert.Equal("TournamentMenuBase", SceneManager.GetActiveScene().name);
        Assert.Same(Game, UnityEngine.Object.FindObjectOfType<GameManager>());
    }

    [Fact]
    public void PlayerDataAndFlagsSavedInOneRunAreReadInTheNext()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(30);
        Game.PlayerData.coins = 250;
        Game.SetFlag("show_new_ftue", true);
        Game.SaveGame();
        World.Frames(1);
        PlayerLoop.Quit();

        Program.OpenFirstScene();
        World.Frames(30);

        Assert.False(Game.FirstRun);
        Assert.Equal(250, Game.PlayerData.coins);
        // Each start counts a session, so the second is 2.
        Assert.Equal(2, Game.PlayerData.sessionNumber);
        Assert.True(Game.GetFlag("show_new_ftue"));
        // A flag never set reads false.
        Assert.False(Game.GetFlag("unset_flag"));
    }

    [Fact]
    public void ServerTimeComesFromTheTimeServerAndFallsBackToDeviceTime()
    {
        World.NewRun();
        Program.OpenFirstScene();
        Thread.Sleep(1500);

        // No time server answers in this run: server time is DateTime.MinValue and device time is
        // the fallback.
        Assert.False(Game.TimeManagerAvailable());
        Assert.Equal(DateTime.MinValue, Game.GetServerTime());
        Assert.InRange(Game.GetServerOrDeviceTime(), DateTime.Now.AddSeconds(-2), DateTime.Now);

        PlayerLoop.Quit();
        using (new NtpServer())
        {
            Program.OpenFirstScene();
            var clock = Stopwatch.StartNew();
            while (!Game.TimeManagerAvailable() && clock.ElapsedMilliseconds < 3000) Thread.Sleep(20);
        }

        Assert.True(Game.TimeManagerAvailable());
        Assert.InRange(Game.GetServerTime(), DateTime.Now.AddSeconds(-2), DateTime.Now.AddSeconds(2));
    }

    [Fact]
    public void TheLanScreenSearchesForAGameThroughTheFirstScenesConnectorAndBackStopsTheSearch()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(30);
        var screenObject = new GameObject("MultiplayerInfoScreen");
        screenObject.SetActive(false);
        MultiplayerInfoScreen screen = screenObject.AddComponent<MultiplayerInfoScreen>();
        screen.mainText = new GameObject("Main").AddComponent<Text>();
        screen.subText = new GameObject("Sub").AddComponent<Text>();
        screenObject.SetActive(true);

        screen.ShowDisconnectedScreen();
        World.Frames(310); // the 5 s countdown, then the search
        // Search starts the first scene's NetworkConnector transport.
        Assert.True(Game.GetComponent<NetworkConnector>().networkTransportStarted);
        Assert.True(NetworkTransport.IsStarted);

        screen.OnBackClicked();
        World.Frames(2);
        // Back stops the transport and closes the screen.
        Assert.False(NetworkTransport.IsStarted);
        Assert.False(screenObject.activeSelf);
    }
}
