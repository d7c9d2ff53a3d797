// Stand-in for the Unity engine (a sign-in service: plain, see README): Social and
// UnityEngine.SocialPlatforms. The default platform is Local: sign-in fails unless a test sets
// Local.SignInSucceeds (the stand-in's own setting, not an engine API); reported progress is kept
// while signed in, and the achievements UI is only logged.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IScore { }

    public class Local : ISocialPlatform, ILocalUser
    {
        public bool SignInSucceeds { get; set; }
        // Progress reported per achievement id while signed in.
        public Dictionary<string, double> Progress { get; } = new Dictionary<string, double>();

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = SignInSucceeds;
            Debug.Log("Social: sign-in " + (authenticated ? "succeeded" : "failed"));
            callback?.Invoke(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated) Progress[achievementID] = progress;
            callback?.Invoke(authenticated);
        }

        public void ShowAchievementsUI() { Debug.Log("Social: achievements UI"); }
    }
}
