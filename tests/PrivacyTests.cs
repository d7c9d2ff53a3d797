using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class PrivacyTests
{
    static GameObject PrivacyButton(string region)
    {
        var button = new GameObject("PrivacyPolicy" + region);
        button.SetActive(false);
        var enabler = button.AddComponent<EnablePrivacyPolicyButton>();
        // The region field is private, so it is set by reflection while the button is inactive,
        // before its component wakes.
        FieldInfo field = typeof(EnablePrivacyPolicyButton).GetField("_regionToShowButton", BindingFlags.Instance | BindingFlags.NonPublic);
        field.SetValue(enabler, Enum.Parse(field.FieldType, region));
        button.SetActive(true);
        return button;
    }

    [Fact]
    public void OutsideTheEUOnlyThePrivacyButtonForOtherRegionsIsKept()
    {
        World.NewRun();
        using (var geo = new GeoLocationServer(0, new Dictionary<string, string> { { "127.0.0.1", "US" } }))
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + geo.Port);
            Program.OpenFirstScene();
            var clock = Stopwatch.StartNew();
            // Polls for at most three seconds, one frame at a time, until the answer arrives.
            while (GameManager.IsUserEUCitizen() && clock.ElapsedMilliseconds < 3000)
            {
                World.Frames(1);
                Thread.Sleep(10);
            }
        }
        World.Frames(5);

        GameObject euButton = PrivacyButton("EU");
        GameObject otherButton = PrivacyButton("Other");
        World.Frames(2);

        Assert.False(GameManager.IsUserEUCitizen());
        // A destroyed Unity object compares equal to null.
        Assert.True(euButton == null);
        Assert.False(otherButton == null);
    }
}
