/*
 * Picks one of fourteen daily challenges, keeps the choice in the player's saved data, and builds
 * the table of challenge definitions with their star thresholds and score comparisons. Initialize
 * and UpdateDaily decide when to advance. A new pick happens when the stored pick time is more
 * than a day old or falls on another weekday, or when a forced advance steps to the next index.
 * GetNextKoth writes the new index, clears the reward flags and the stored score, saves, and
 * reloads the leaderboard. It then drops the cached challenge so GetKothChallenge looks it up
 * again by id, and SetupKothParameters and CurrentKothScoreToText read that challenge to prepare a
 * match and format the stored score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class KothChallengeManager
{
    public bool AwardCoins = false;
    public bool AwardTickets = false;
    public bool AwardUpgradePoints = false;
    
    /// <summary>
    /// Cached definition for the stored index; set to null by GetNextKoth and filled again on the
    /// next GetKothChallenge call.
    /// </summary>
    private DailyKothChallenge kothChallenge;

    /// <summary>
    /// Makes Initialize run its body only once per instance.
    /// </summary>
    private bool isInit;
    /// <summary>
    /// Fourteen definitions, where position i holds the challenge created with i; built by
    /// CreateKothChallenges, either from Initialize or lazily from GetKothChallenge.
    /// </summary>
    private List<DailyKothChallenge> kothChallenges;

    /// <summary>
    /// UpdateDaily runs before the cache is filled, so any rotation it triggers (which nulls
    /// kothChallenge) happens first and the final GetKothChallenge resolves the new index rather
    /// than the old one.
    /// </summary>
    public void Initialize()
    {
        if (isInit)
        {
            return;
        }
        
        isInit = true;
        
        UpdateDaily();
        CreateKothChallenges();

        kothChallenge = GetKothChallenge();
    }

    /// <summary>
    /// With force, every time check is skipped and the index steps forward. Without it, a new pick
    /// needs a connection and a stored pick time that is more than a day before the server time or
    /// on a different weekday; e.g. stored Monday 23:00 against server Tuesday 01:00 is only two
    /// hours apart but differs in weekday, so it rotates.
    /// </summary>
    public void UpdateDaily(bool force = false)
    {
        if (force)
        {
            GetNextKoth(force);
            // Once set, forced is never cleared in this class, so later non-forced calls on this
            // instance do not rotate by date.
            forced = true;
        }
        else if (!forced && GameManager.Instance.isOnline &&
                 (GameManager.Instance.GetServerTime() - GameManager.Instance.PlayerData.currentKothTime > TimeSpan.FromDays(1) ||
                  GameManager.Instance.PlayerData.currentKothTime.DayOfWeek != GameManager.Instance.GetServerTime().DayOfWeek))
        {
            GetNextKoth();
        }
    }
    
    /// <summary>
    /// Chooses the next index either by stepping from the stored one or by mapping the date to a
    /// slot in the 0–13 table.
    /// </summary>
    private void GetNextKoth(bool forceNext = false)
    {
        var nextKoth = -1;

        if (forceNext)
        {
            // Steps one past the stored index and wraps: 13 becomes 14 and then 0, a stored -1
            // becomes 0 directly, and anything below -1 also falls back to 0.
            nextKoth = GameManager.Instance.PlayerData.currentKoth;
            nextKoth++;

            if (nextKoth < 0 || nextKoth > 13)
            {
                nextKoth = 0;
            }
        }
        else
        {
            // The same clock stamps currentKothTime below, so the stored time and the chosen slot
            // agree.
            var serverTime = GameManager.Instance.GetServerOrDeviceTime();

            // Week numbering follows the current culture's calendar, week rule and first day of
            // week, so the half of the table in use depends on those culture settings.
            var currentCulture = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            var weekOfYear = currentCulture.Calendar.GetWeekOfYear(serverTime, currentCulture.CalendarWeekRule,
                currentCulture.FirstDayOfWeek);

            // Even weeks use indices 0–6 and odd weeks 7–13, Monday first in each; e.g. a
            // Wednesday in week 10 gives 2, and a Wednesday in week 11 gives 9.
            if (weekOfYear%2 == 0)
            {
                switch (serverTime.DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        nextKoth = 0;
                        break;
                    case DayOfWeek.Tuesday:
                        nextKoth = 1;
                        break;
                    case DayOfWeek.Wednesday:
                        nextKoth = 2;
                        break;
                    case DayOfWeek.Thursday:
                        nextKoth = 3;
                        break;
                    case DayOfWeek.Friday:
                        nextKoth = 4;
                        break;
                    case DayOfWeek.Saturday:
                        nextKoth = 5;
                        break;
                    case DayOfWeek.Sunday:
                        nextKoth = 6;
                        break;
                    // DayOfWeek has seven named values, all handled above, so this is reached only
                    // for a value outside the enum.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                switch (serverTime.DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        nextKoth = 7;
                        break;
                    case DayOfWeek.Tuesday:
                        nextKoth = 8;
                        break;
                    case DayOfWeek.Wednesday:
                        nextKoth = 9;
                        break;
                    case DayOfWeek.Thursday:
                        nextKoth = 10;
                        break;
                    case DayOfWeek.Friday:
                        nextKoth = 11;
                        break;
                    case DayOfWeek.Saturday:
                        nextKoth = 12;
                        break;
                    case DayOfWeek.Sunday:
                        nextKoth = 13;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        // A newly picked challenge starts with all three reward flags false.
        GameManager.Instance.PlayerData.kothTickets = false;
        GameManager.Instance.PlayerData.kothCoins = false;
        GameManager.Instance.PlayerData.kothUpgradePoints = false;

        GameManager.Instance.PlayerData.currentKoth = nextKoth;
        // -1 marks no score yet: every getStars delegate returns 0 for negatives, and the
        // lower-is-better isBetterThan delegates accept any new score when the old one is
        // negative.
        GameManager.Instance.PlayerData.currentKothScore = -1;
        // UpdateDaily's one-day and weekday checks compare the server time against this stamp.
        GameManager.Instance.PlayerData.currentKothTime = GameManager.Instance.GetServerOrDeviceTime();

        // Forces GetKothChallenge to look up the new index instead of returning the old
        // definition.
        kothChallenge = null;

        // Persists the new index, stamp and cleared score before the leaderboard reload.
        GameManager.Instance.SaveGame();
        GameManager.Instance.GetLeaderBoard.Load();
    }
    
    /// <summary>
    /// Returns the cached definition; otherwise builds the table if needed, picks a date-based
    /// index if none is stored (-1), and finds the entry whose id matches currentKoth by linear
    /// search. If the stored index matches no entry, kothChallenge stays null and null is returned.
    /// </summary>
    public DailyKothChallenge GetKothChallenge()
    {
        if (kothChallenge == null)
        {
            if (kothChallenges == null)
            {
                CreateKothChallenges();
            }
            if (GameManager.Instance.PlayerData.currentKoth == -1)
            {
                // GetNextKoth also saves and reloads the leaderboard, so a first lookup can have
                // those side effects.
                GetNextKoth();
            }
            for (var i = 0; i < kothChallenges.Count; i++)
            {
                if (kothChallenges[i].id == GameManager.Instance.PlayerData.currentKoth)
                {
                    kothChallenge = kothChallenges[i];
                    break;
                }
            }
        }
        return kothChallenge;
    }

    private void CreateKothChallenges()
    {
        kothChallenges = new List<DailyKothChallenge>();
        // 7 * 2 gives one challenge per weekday for each of the two alternating weeks, matching
        // the 0–13 range GetNextKoth produces.
        for (var i = 0; i < 7 * 2; i++)
        {
            kothChallenges.Add(new DailyKothChallenge(i));
            // Defaults, mostly overwritten per index below: thresholds 1/2/3, higher-is-better
            // comparison, time scoring, length scoring off, and a single empty replacement string.
            kothChallenges[i].star1 = 1;
            kothChallenges[i].star2 = 2;
            kothChallenges[i].star3 = 3;

            // Higher-is-better star rule: below star1 gives 0, below star2 gives 1, below star3
            // gives 2, otherwise 3; e.g. 2 gives 2 stars. The arg < 0 check returns 0 for the -1
            // no-score value.
            kothChallenges[i].getStars = delegate(int arg)
            {
                if (arg < 0)
                {
                    return 0;
                }
                if (arg < 1)
                {
                    return 0;
                }
                if (arg < 2)
                {
                    return 1;
                }
                if (arg < 3)
                {
                    return 2;
                }
                return 3;
            };
            // A strictly higher score wins, so a tie keeps the old score and any score of 0 or
            // more beats the -1 placeholder.
            kothChallenges[i].isBetterThan = delegate(int arg1, int arg2)
            {
                if (arg1 > arg2)
                {
                    return true;
                }
                return false;
            };
            kothChallenges[i].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.testboard";
            // Challenges 0–6 replace this Android id with their own text; challenges 7–13 set it
            // to an empty string.
            kothChallenges[i].leaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID_TEST";
            kothChallenges[i].scoreIsTime = true;
            kothChallenges[i].descriptionReplaceStrings = new[]
            {
                ""
            };
            kothChallenges[i].scoreIsLength = false;
        }

        // Challenge 0 keeps the default time scoring. Scores are hundredths of a second, as
        // CurrentKothScoreToText divides by 100, so 1000/2500/4500 mean 10, 25 and 45 seconds;
        // e.g. 3000 gives 2 stars.
        kothChallenges[0].descriptionKey = "defend_your_goal_as_long_as_you_can";
        kothChallenges[0].level = new int[1];
        kothChallenges[0].level[0] = 301;
        kothChallenges[0].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.monday1";
        kothChallenges[0].leaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID_MONDAY1";
        kothChallenges[0].star1 = 1000;
        kothChallenges[0].star2 = 2500;
        kothChallenges[0].star3 = 4500;
        kothChallenges[0].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg < 1000)
            {
                return 0;
            }
            if (arg < 2500)
            {
                return 1;
            }
            if (arg < 4500)
            {
                return 2;
            }
            return 3;
        };

        // Challenge 1 counts points (scoreIsTime false), shown as a plain integer; e.g. 3 points
        // give 2 stars because 3 is not below 3 but is below 5.
        kothChallenges[1].descriptionKey = "score_as_many_points_as_you_can_before_time";
        kothChallenges[1].level = new int[1];
        kothChallenges[1].level[0] = 307;
        kothChallenges[1].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.tuesday1";
        kothChallenges[1].leaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID_TUESDAY1";
        kothChallenges[1].star1 = 1;
        kothChallenges[1].star2 = 3;
        kothChallenges[1].star3 = 5;
        kothChallenges[1].scoreIsTime = false;
        kothChallenges[1].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg < 1)
            {
                return 0;
            }
            if (arg < 3)
            {
                return 1;
            }
            if (arg < 5)
            {
                return 2;
            }
            return 3;
        };

        // Challenge 2 uses the same point scoring with thresholds 1/5/10; e.g. 9 gives 2 stars and
        // 10 gives 3.
        kothChallenges[2].descriptionKey = "srore_as_many_points_as_you_can_before_opponent";
        kothChallenges[2].level = new int[1];
        kothChallenges[2].level[0] = 116;
        kothChallenges[2].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.wednesday1";
        kothChallenges[2].leaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID_WEDNESDAY1";
        kothChallenges[2].star1 = 1;
        kothChallenges[2].star2 = 5;
        kothChallenges[2].star3 = 10;
        kothChallenges[2].scoreIsTime = false;
        kothChallenges[2].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg < 1)
            {
                return 0;
            }
            if (arg < 5)
            {
                return 1;
            }
            if (arg < 10)
            {
                return 2;
            }
            return 3;
        };

        // Challenge 3 is count-scored: fewer than 5 gives no stars, 5–9 gives 1, 10–14 gives 2,
        // and 15 or more gives 3.
        kothChallenges[3].descriptionKey = "collect_as_many_trophies_as_you_can_before_time";
        kothChallenges[3].level = new int[1];
        kothChallenges[3].level[0] = 306;
        kothChallenges[3].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.thursday1";
        kothChallenges[3].leaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID_THURSDAY1";
        kothChallenges[3].star1 = 5;
        kothChallenges[3].star2 = 10;
        kothChallenges[3].star3 = 15;
        kothChallenges[3].scoreIsTime = false;
        kothChallenges[3].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg < 5)
            {
                return 0;
            }
            if (arg < 10)
            {
                return 1;
            }
            if (arg < 15)
            {
                return 2;
            }
            return 3;
        };

        // Challenge 4 is time-scored with lower being better: star1 to star3 descend and getStars
        // counts down. For example, 5000 (50.00 s) is above 4000, so it gets 2 stars; exactly 4000
        // gets 3; and anything above 12000 gets 0.
        kothChallenges[4].descriptionKey = "score_x_points_as_fast_as_you_can";
        kothChallenges[4].level = new int[1];
        kothChallenges[4].level[0] = 121;
        kothChallenges[4].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.friday1";
        kothChallenges[4].leaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID_FRIDAY1";
        kothChallenges[4].star1 = 12000;
        kothChallenges[4].star2 = 6000;
        kothChallenges[4].star3 = 4000;
        kothChallenges[4].descriptionReplaceStrings = new[]
        {
            "3"
        };
        kothChallenges[4].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg > 12000)
            {
                return 0;
            }
            if (arg > 6000)
            {
                return 1;
            }
            if (arg > 4000)
            {
                return 2;
            }
            return 3;
        };
        // Lower-is-better comparison: a negative old score (the -1 set by GetNextKoth) always
        // loses, so the first finish is kept, and after that only a strictly smaller time wins.
        kothChallenges[4].isBetterThan = delegate(int arg1, int arg2)
        {
            if (arg2 < 0)
            {
                return true;
            }
            if (arg1 < arg2)
            {
                return true;
            }
            return false;
        };

        // Challenge 5 keeps the default time scoring; 3500 (35.00 s) gives 2 stars.
        // SetupKothParameters doubles player 2's scale only for this id.
        kothChallenges[5].descriptionKey = "stay_on_the_arena_as_long_as_you_can";
        kothChallenges[5].level = new int[1];
        kothChallenges[5].level[0] = 304;
        kothChallenges[5].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.saturday1";
        kothChallenges[5].leaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID_SATURDAY1";
        kothChallenges[5].star1 = 1000;
        kothChallenges[5].star2 = 3500;
        kothChallenges[5].star3 = 5000;
        kothChallenges[5].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg < 1000)
            {
                return 0;
            }
            if (arg < 3500)
            {
                return 1;
            }
            if (arg < 5000)
            {
                return 2;
            }
            return 3;
        };

        // Challenge 6 is time-scored with lower being better, with the 3-star cutoff at 2000
        // (20.00 s); e.g. 2500 gives 2 stars.
        kothChallenges[6].descriptionKey = "collect_all_trophies_as_fast_as_you_can";
        kothChallenges[6].level = new int[1];
        kothChallenges[6].level[0] = 308;
        kothChallenges[6].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.sunday1";
        kothChallenges[6].leaderboardIdAndroid = "YOUR_ANDROID_LEADERBOARD_ID_SUNDAY1";
        kothChallenges[6].star1 = 12000;
        kothChallenges[6].star2 = 3000;
        kothChallenges[6].star3 = 2000;
        kothChallenges[6].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg > 12000)
            {
                return 0;
            }
            if (arg > 3000)
            {
                return 1;
            }
            if (arg > 2000)
            {
                return 2;
            }
            return 3;
        };
        // Same lower-is-better rule as challenge 4, including accepting the first score over -1.
        kothChallenges[6].isBetterThan = delegate(int arg1, int arg2)
        {
            if (arg2 < 0)
            {
                return true;
            }
            if (arg1 < arg2)
            {
                return true;
            }
            return false;
        };

        // Challenge 7 opens the odd-week set and is distance-scored, so CurrentKothScoreToText
        // shows 2000 as 20.00 m. scoreIsTime has to be false here because the formatter checks
        // time before length.
        kothChallenges[7].descriptionKey = "go_as_far_as";
        kothChallenges[7].level = new int[1];
        kothChallenges[7].level[0] = 309;
        kothChallenges[7].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.monday2";
        kothChallenges[7].leaderboardIdAndroid = "";
        kothChallenges[7].star1 = 2000;
        kothChallenges[7].star2 = 3000;
        kothChallenges[7].star3 = 4000;
        kothChallenges[7].scoreIsLength = true;
        kothChallenges[7].scoreIsTime = false;
        kothChallenges[7].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg < 2000)
            {
                return 0;
            }
            if (arg < 3000)
            {
                return 1;
            }
            if (arg < 4000)
            {
                return 2;
            }
            return 3;
        };

        // Challenge 8 is time-scored with lower being better; e.g. 3500 is above 3000 but not
        // above 4000, giving 2 stars.
        kothChallenges[8].descriptionKey = "finish_fast";
        kothChallenges[8].level = new int[1];
        kothChallenges[8].level[0] = 310;
        kothChallenges[8].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.tuesday2";
        kothChallenges[8].leaderboardIdAndroid = "";
        kothChallenges[8].star1 = 12000;
        kothChallenges[8].star2 = 4000;
        kothChallenges[8].star3 = 3000;
        kothChallenges[8].scoreIsLength = false;
        kothChallenges[8].scoreIsTime = true;
        kothChallenges[8].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg > 12000)
            {
                return 0;
            }
            if (arg > 4000)
            {
                return 1;
            }
            if (arg > 3000)
            {
                return 2;
            }
            return 3;
        };
        kothChallenges[8].isBetterThan = delegate(int arg1, int arg2)
        {
            if (arg2 < 0)
            {
                return true;
            }
            if (arg1 < arg2)
            {
                return true;
            }
            return false;
        };

        // Challenge 9 shares its description key and thresholds with challenge 1 but has its own
        // level entry and leaderboard id.
        kothChallenges[9].descriptionKey = "score_as_many_points_as_you_can_before_time";
        kothChallenges[9].level = new int[1];
        kothChallenges[9].level[0] = 319;
        kothChallenges[9].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.wednesday2";
        kothChallenges[9].leaderboardIdAndroid = "";
        kothChallenges[9].star1 = 1;
        kothChallenges[9].star2 = 3;
        kothChallenges[9].star3 = 5;
        kothChallenges[9].scoreIsTime = false;
        kothChallenges[9].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg < 1)
            {
                return 0;
            }
            if (arg < 3)
            {
                return 1;
            }
            if (arg < 5)
            {
                return 2;
            }
            return 3;
        };

        // Challenge 10 shares its description key with challenge 5 but has lower thresholds
        // 500/1000/1500; 1200 (12.00 s) gives 2 stars.
        kothChallenges[10].descriptionKey = "stay_on_the_arena_as_long_as_you_can";
        kothChallenges[10].level = new int[1];
        kothChallenges[10].level[0] = 311;
        kothChallenges[10].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.thursday2";
        kothChallenges[10].leaderboardIdAndroid = "";
        kothChallenges[10].star1 = 500;
        kothChallenges[10].star2 = 1000;
        kothChallenges[10].star3 = 1500;
        kothChallenges[10].scoreIsLength = false;
        kothChallenges[10].scoreIsTime = true;
        kothChallenges[10].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg < 500)
            {
                return 0;
            }
            if (arg < 1000)
            {
                return 1;
            }
            if (arg < 1500)
            {
                return 2;
            }
            return 3;
        };

        // Challenge 11 is time-scored with lower being better; since getStars uses strict >,
        // exactly 2500 still gives 3 stars.
        kothChallenges[11].descriptionKey = "reach_checkpoints";
        kothChallenges[11].level = new int[1];
        kothChallenges[11].level[0] = 312;
        kothChallenges[11].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.friday2";
        kothChallenges[11].leaderboardIdAndroid = "";
        kothChallenges[11].star1 = 12000;
        kothChallenges[11].star2 = 4000;
        kothChallenges[11].star3 = 2500;
        kothChallenges[11].scoreIsLength = false;
        kothChallenges[11].scoreIsTime = true;
        kothChallenges[11].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg > 12000)
            {
                return 0;
            }
            if (arg > 4000)
            {
                return 1;
            }
            if (arg > 2500)
            {
                return 2;
            }
            return 3;
        };
        kothChallenges[11].isBetterThan = delegate(int arg1, int arg2)
        {
            if (arg2 < 0)
            {
                return true;
            }
            if (arg1 < arg2)
            {
                return true;
            }
            return false;
        };

        // Challenge 12 is distance-scored with higher being better; exactly 1900 (19.00 m) gives 2
        // stars, because it is not below 1900 but is below 2500.
        kothChallenges[12].descriptionKey = "jump_as_far";
        kothChallenges[12].level = new int[1];
        kothChallenges[12].level[0] = 313;
        kothChallenges[12].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.saturday2";
        kothChallenges[12].leaderboardIdAndroid = "";
        kothChallenges[12].star1 = 1500;
        kothChallenges[12].star2 = 1900;
        kothChallenges[12].star3 = 2500;
        kothChallenges[12].scoreIsLength = true;
        kothChallenges[12].scoreIsTime = false;
        kothChallenges[12].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg < 1500)
            {
                return 0;
            }
            if (arg < 1900)
            {
                return 1;
            }
            if (arg < 2500)
            {
                return 2;
            }
            return 3;
        };

        // Challenge 13 uses the same thresholds and lower-is-better comparison as challenge 11.
        kothChallenges[13].descriptionKey = "finish_fast_watch_out";
        kothChallenges[13].level = new int[1];
        kothChallenges[13].level[0] = 314;
        kothChallenges[13].leaderboardIdiOS = "com.pribevik.driveaheadsports.leaderboards.sunday2";
        kothChallenges[13].leaderboardIdAndroid = "";
        kothChallenges[13].star1 = 12000;
        kothChallenges[13].star2 = 4000;
        kothChallenges[13].star3 = 2500;
        kothChallenges[13].scoreIsTime = true;
        kothChallenges[13].scoreIsLength = false;
        kothChallenges[13].getStars = delegate(int arg)
        {
            if (arg < 0)
            {
                return 0;
            }
            if (arg > 12000)
            {
                return 0;
            }
            if (arg > 4000)
            {
                return 1;
            }
            if (arg > 2500)
            {
                return 2;
            }
            return 3;
        };
        kothChallenges[13].isBetterThan = delegate(int arg1, int arg2)
        {
            if (arg2 < 0)
            {
                return true;
            }
            if (arg1 < arg2)
            {
                return true;
            }
            return false;
        };
    }

    /// <summary>
    /// Resets match settings to one human player against an AI, with zero scores, timer and car
    /// index, and scales of 1, then applies per-challenge overrides. Resetting first keeps
    /// challenge 5's doubled opponent scale from carrying into another challenge's match. Both
    /// helmets end at 0, because the later assignments replace the -1 values.
    /// </summary>
    public void SetupKothParameters()
    {
        var gmInstance = GameManager.Instance;
        gmInstance.matchSettings.p1AIOn = false;
        gmInstance.matchSettings.p2AIOn = true;
        gmInstance.footballScore1 = 0;
        gmInstance.footballScore2 = 0;
        gmInstance.matchSettings.p1Helmet = -1;
        gmInstance.matchSettings.p2Helmet = -1;
        gmInstance.matchSettings.p2Car = 0;
        gmInstance.matchSettings.p2Helmet = 0;
        gmInstance.matchSettings.p1Helmet = 0;
        gmInstance.matchSettings.ballScale = 1f;
        gmInstance.matchSettings.timer = 0f;
        gmInstance.matchSettings.p1Scale = 1f;
        gmInstance.matchSettings.p2Scale = 1f;
        // The switch reads the id of whatever GetKothChallenge returns for the stored index.
        var kothChallengeInstance = GetKothChallenge();
        // Only id 5 changes anything; every other id keeps the values set above.
        switch (kothChallengeInstance.id)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                gmInstance.matchSettings.p2Scale = 2f;
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                break;
            case 9:
                break;
            case 10:
                break;
            case 11:
                break;
            case 12:
                break;
            case 13:
                break;
        }
    }

    /// <summary>
    /// Scores are stored as integers. Time and length scores are hundredths and shown with two
    /// decimals, e.g. 4550 becomes 45.50 s, with separators from the current culture under the n2
    /// format. Other scores are shown as-is, and time is checked first, so a challenge with both
    /// flags true would show seconds.
    /// </summary>
    public string CurrentKothScoreToText()
    {
        if (GetKothChallenge().scoreIsTime)
        {
            return (GameManager.Instance.PlayerData.currentKothScore/100f).ToString("n2") + " s";
        }
        if (GetKothChallenge().scoreIsLength)
        {
            return (GameManager.Instance.PlayerData.currentKothScore/100f).ToString("n2") + " m";
        }
        return GameManager.Instance.PlayerData.currentKothScore.ToString();
    }

    /// <summary>
    /// Set by a forced UpdateDaily and read there to skip the date-based rotation.
    /// </summary>
    private bool forced;
}
