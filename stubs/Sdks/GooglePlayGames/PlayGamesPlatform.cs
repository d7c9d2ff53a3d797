// Stand-in for the Google Play Games plug-in (a sign-in service: plain, see README). Activate only
// marks the platform active and leaves Social.Active alone, so sign-in stays with the engine
// stand-in's Social.localUser, which fails unless a test sets it. The platform adds up the
// achievement steps it is given, and answers success only while the local user is signed in.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform s_Instance;

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get { return s_Instance ?? (s_Instance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            s_Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Instance.Activated = true;
            if (DebugLogEnabled) Debug.Log("PlayGamesPlatform activated");
            return Instance;
        }

        public bool Activated { get; private set; }
        // Steps reported per achievement id, added up.
        public Dictionary<string, int> AchievementSteps { get; } = new Dictionary<string, int>();

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            bool ok = Social.localUser.authenticated;
            if (ok)
            {
                AchievementSteps.TryGetValue(achievementID, out int had);
                AchievementSteps[achievementID] = had + steps;
            }
            if (DebugLogEnabled) Debug.Log("PlayGamesPlatform IncrementAchievement " + achievementID + " +" + steps + (ok ? "" : " (not signed in)"));
            callback?.Invoke(ok);
        }
    }

    public class TokenClient { }

    namespace Android { static class AndroidStandIn { } }
    namespace OurUtils { static class OurUtilsStandIn { } }
    namespace Native.Cwrapper { public static class Types { } }
    namespace Native.PInvoke { public class PlatformConfiguration { } }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public enum CommonStatusCodes { }

    public class PlayerStats { }

    namespace SavedGame { static class SavedGameStandIn { } }
    namespace Events { static class EventsStandIn { } }
    namespace Nearby { static class NearbyStandIn { } }
}

// The Play Games services' Java bindings that the tree's GmsInterfaces.cs names.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class GoogleApiClient { }
    public class PendingResult<R> { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
