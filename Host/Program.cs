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

    /// <summary>Creates what the first scene holds. Its settings are set before the objects wake, as a scene load does.</summary>
    public static void OpenFirstScene()
    {
        var gameManagerObject = new GameObject("GameManager");
        gameManagerObject.SetActive(false);
        GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
        gameManager.ntpServer = Environment.GetEnvironmentVariable("SERIALIZER_NTP_SERVER") ?? gameManager.ntpServer;
        gameManagerObject.SetActive(true);
        new GameObject("ManagerLoader", typeof(ManagerLoader));
    }
}
