// The start of the program: what the engine does with the game's first scene. That scene is not
// in the tree; the code shows what it holds: the persistent GameManager and the loader that
// starts the managers. The player loop then runs, a frame each 1/60 s, until the game quits or
// the frame count given on the command line is reached. The servers the game talks to are stood
// in for on this machine, so a run does not leave it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : -1;
        if (Environment.GetEnvironmentVariable("SERIALIZER_NTP_SERVER") == null)
        {
            Environment.SetEnvironmentVariable("SERIALIZER_NTP_SERVER", "127.0.0.1");
            try
            {
                new NtpServer();
            }
            catch (SocketException e)
            {
                Console.WriteLine("The NTP stand-in could not start (" + e.Message + "); the game runs on device time.");
            }
        }
        var geo = new GeoLocationServer(0, new Dictionary<string, string> { { "127.0.0.1", Environment.GetEnvironmentVariable("SERIALIZER_COUNTRY") ?? "US" } });
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + geo.Port);
        OpenFirstScene();
        var clock = Stopwatch.StartNew();
        for (int frame = 1; frames < 0 || frame <= frames; frame++)
        {
            if (!PlayerLoop.RunFrame()) break;
            int wait = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (wait > 0) Thread.Sleep(wait);
        }
        Console.WriteLine("Quit after " + Time.frameCount + " frames in scene '" + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "'.");
        PlayerLoop.Quit();
        return 0;
    }

    /// <summary>
    /// Creates what the first scene holds: the GameManager, the data the managers read (each data
    /// asset in its plainest form, with its defaults) and the loader. Their settings are set before
    /// the objects wake, as a scene load does.
    /// </summary>
    public static void OpenFirstScene()
    {
        var scene = new List<GameObject>();
        GameManager gameManager = Hold<GameManager>(scene);
        gameManager.ntpServer = Environment.GetEnvironmentVariable("SERIALIZER_NTP_SERVER") ?? gameManager.ntpServer;
        DDDatabase database = Hold<DDDatabase>(scene);
        foreach (string suffix in new[] { "", "Debug" })
        {
            Set(database, "_tournamentData" + suffix, ScriptableObject.CreateInstance<TournamentData>());
            Set(database, "_adData" + suffix, ScriptableObject.CreateInstance<AdData>());
            Set(database, "_offerData" + suffix, ScriptableObject.CreateInstance<OfferData>());
            Set(database, "_aiLeaderboardData" + suffix, ScriptableObject.CreateInstance<TournamentLeaderboardAIOpponents>());
        }
        var defaultTheme = ScriptableObject.CreateInstance<ThemeDataScriptableObject>();
        Set(defaultTheme, "_id", "default");
        Set(Hold<ThemeManager>(scene), "_defaultThemeData", defaultTheme);
        Hold<UpdateManager>(scene);
        Hold<ManagerLoader>(scene);
        foreach (GameObject go in scene) go.SetActive(true);
    }

    static T Hold<T>(List<GameObject> scene) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        scene.Add(go);
        return go.AddComponent<T>();
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
