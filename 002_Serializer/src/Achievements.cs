/*
 * Holds string identifiers for achievements and weekday leaderboards as compile-time constants in
 * two static classes. GameCenterAchievementIds and GPGSIds declare the same twelve achievement
 * names with the same values, in different orders. GPGSIds alone adds seven leaderboard ids.
 * Because these are const, each value is copied into the code that uses it when that code is
 * compiled.
 */
using UnityEngine;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;

/// <summary>
/// Achievement ID's.
/// </summary>
public static class GameCenterAchievementIds
{
    /// <summary>
    /// Callers pass the string value, so renaming a constant does not change what is reported, but
    /// editing a value changes which achievement it names.
    /// </summary>
    public const string achievement_soccer_hobbyist = "ACHIEVEMENT_SOCCER_HOBBYIST_ID";
    public const string achievement_soccer_professional = "ACHIEVEMENT_SOCCER_PROFESSIONAL_ID";
    public const string achievement_friendship_is_magic = "ACHIEVEMENT_FRIENDSHIP_IS_MAGIC_ID";
    public const string achievement_show_them_your_moves = "ACHIEVEMENT_SHOW_THEM_YOUR_MOVES_ID";
    public const string achievement_catch_them_all = "ACHIEVEMENT_CATCH_THEM_ALL_ID";
    public const string achievement_beginner_completionist = "ACHIEVEMENT_BEGINNER_COMPLETIONIST_ID";
    public const string achievement_master_completionist = "ACHIEVEMENT_MASTER_COMPLETIONIST_ID";
    public const string achievement_beginner_upgrader = "ACHIEVEMENT_BEGINNER_UPGRADER_ID";
    public const string achievement_master_upgrader = "ACHIEVEMENT_MASTER_UPGRADER_ID";
    public const string achievement_strong_as_a_diamond = "ACHIEVEMENT_STRONG_AS_A_DIAMOND_ID";
    public const string achievement_become_a_star = "ACHIEVEMENT_BECOME_A_STAR_ID";
    public const string achievement_become_a_super_star = "ACHIEVEMENT_BECOME_A_SUPER_STAR_ID";
}

/// <summary>
/// Each achievement here repeats a GameCenterAchievementIds constant, name for name and value for
/// value, so an id edited in one class must also be edited in the other to keep them in step.
/// </summary>
public static class GPGSIds
{
	 /// <summary>
	 /// The seven leaderboard ids, one per weekday, are scattered among the achievements rather
	 /// than grouped.
	 /// </summary>
	 public const string leaderboard_wednesdays_trial = "LEADERBOARD_WEDNESDAYS_TRIAL_ID";
    public const string achievement_soccer_hobbyist = "ACHIEVEMENT_SOCCER_HOBBYIST_ID";
    public const string achievement_strong_as_a_diamond = "ACHIEVEMENT_STRONG_AS_A_DIAMOND_ID";
    public const string achievement_soccer_professional = "ACHIEVEMENT_SOCCER_PROFESSIONAL_ID";
    public const string leaderboard_tuesdays_trial = "LEADERBOARD_TUESDAYS_TRIAL_ID";
    public const string achievement_master_upgrader = "ACHIEVEMENT_MASTER_UPGRADER_ID";
    public const string achievement_beginner_completionist = "ACHIEVEMENT_BEGINNER_COMPLETIONIST_ID";
    public const string leaderboard_mondays_trial = "LEADERBOARD_MONDAYS_TRIAL_ID";
    public const string achievement_become_a_star = "ACHIEVEMENT_BECOME_A_STAR_ID";
    public const string leaderboard_sundays_trial = "LEADERBOARD_SUNDAYS_TRIAL_ID";
    public const string achievement_become_a_super_star = "ACHIEVEMENT_BECOME_A_SUPER_STAR_ID";
    public const string achievement_show_them_your_moves = "ACHIEVEMENT_SHOW_THEM_YOUR_MOVES_ID";
    public const string achievement_friendship_is_magic = "ACHIEVEMENT_FRIENDSHIP_IS_MAGIC_ID";
    public const string achievement_beginner_upgrader = "ACHIEVEMENT_BEGINNER_UPGRADER_ID";
    public const string leaderboard_thursdays_trial = "LEADERBOARD_THURSDAYS_TRIAL_ID";
    public const string achievement_catch_them_all = "ACHIEVEMENT_CATCH_THEM_ALL_ID";
    public const string leaderboard_saturdays_trial = "LEADERBOARD_SATURDAYS_TRIAL_ID";
    public const string leaderboard_fridays_trial = "LEADERBOARD_FRIDAYS_TRIAL_ID";
    public const string achievement_master_completionist = "ACHIEVEMENT_MASTER_COMPLETIONIST_ID";
}
