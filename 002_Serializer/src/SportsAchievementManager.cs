/*
 * Connects game progress to Google Play Games achievements. Initialize authenticates the local
 * user and activates the platform. Until that succeeds, the two reporting methods silently do
 * nothing. SetAchievementValue sends a scaled increment to every table entry of a given type.
 * CompleteAchievementType marks as done only the entry whose threshold exactly matches the value
 * passed.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SportsAchievementManager
{
    public enum AchievementType
    {
        WinSoccerGames,
        PlayMultiplayerMatches,
        ShareClips,
        UnlockCharacters,
        CompleteMissions,
        UseUpgradePoints,
        LeagueReached
    }

    class Achievement
    {
        internal Achievement(string achievementKey, AchievementType type, int requiredAmount)
        {
            this.achievementKey = achievementKey;
            this.type = type;
            this.requiredAmount = requiredAmount;
        }

        internal string achievementKey;
        internal AchievementType type;
        internal int requiredAmount;
    }

    /// <summary>
    /// Several entries share a type and differ only in threshold. For example, LeagueReached
    /// appears with 4, 5 and 6, so type-wide calls visit all of them.
    /// </summary>
    Achievement[] _achievements = new []
    {
        new Achievement("ACHIEVEMENT_ID_01", AchievementType.WinSoccerGames, 10),
        new Achievement("ACHIEVEMENT_ID_02", AchievementType.WinSoccerGames, 200),
        new Achievement("ACHIEVEMENT_ID_03", AchievementType.PlayMultiplayerMatches , 10),
        new Achievement("ACHIEVEMENT_ID_04", AchievementType.ShareClips , 1),
        new Achievement("ACHIEVEMENT_ID_05", AchievementType.UnlockCharacters , 4),
        new Achievement("ACHIEVEMENT_ID_06", AchievementType.CompleteMissions , 5),
        new Achievement("ACHIEVEMENT_ID_07", AchievementType.CompleteMissions , 25),
        new Achievement("ACHIEVEMENT_ID_08", AchievementType.UseUpgradePoints , 20),
        new Achievement("ACHIEVEMENT_ID_09", AchievementType.UseUpgradePoints , 200),
        new Achievement("ACHIEVEMENT_ID_10", AchievementType.LeagueReached , 4),
        new Achievement("ACHIEVEMENT_ID_11", AchievementType.LeagueReached , 5),
        new Achievement("ACHIEVEMENT_ID_12", AchievementType.LeagueReached , 6),
    };

    private bool _initialized = false;

    public SportsAchievementManager() { }

    /// <summary>
    /// The loadingSocial flag stays set while authentication is pending and is cleared in the
    /// callback, whether or not it succeeds. After a failure, _initialized stays false, so a later
    /// call tries again. After a success, later calls return at once.
    /// </summary>
    public void Initialize()
    {
        Debug.Log("Init Achievement manager");
        if (_initialized)
            return;
        GameManager.Instance.loadingSocial = true;
        Social.localUser.Authenticate(success =>
        {
            GameManager.Instance.loadingSocial = false;
            if (success)
            {
                Debug.Log("Social auth succesful");
                _initialized = true;
                PlayGamesPlatform.Activate();
            }
            else
            {
                Debug.Log("Social auth failed");
            }
        });
    }

    public void SetAchievementValue(AchievementType type, int progress)
    {
        if (!_initialized)
            return;
        Debug.Log("Finding Achievement: " + type.ToString());
        foreach (Achievement achievement in _achievements)
        {
            if (achievement.type == type)
            {
                // The increment is progress as a percentage of each threshold, truncated. For
                // example, progress 5 sends 50 to a threshold of 10 and 2 to a threshold of 200.
                PlayGamesPlatform.Instance.IncrementAchievement(achievement.achievementKey, (int) (progress / (double) achievement.requiredAmount * 100), success => { });
            }
        }
    }

    public void CompleteAchievementType(AchievementType type, int value)
    {
        if (!_initialized)
            return;
        foreach (Achievement achievement in _achievements)
        {
            // Matching requires equality. For example, CompleteMissions with value 25 reports only
            // the 25 entry, and with value 26 it reports nothing.
            if (achievement.type == type && achievement.requiredAmount == value)
            {
                Social.ReportProgress(achievement.achievementKey, 100.0, success => { });
                Debug.Log("Report achievement " + type + " progress: done");
            }
        }
    }
}
