using System;

/// <summary>
/// One King-of-the-Hill daily challenge: its level, description, per-platform leaderboard ids and
/// the star thresholds. How a score earns stars and which of two scores is the better one differ
/// per challenge (time challenges: lower is better), so both are delegates the manager sets.
/// </summary>
public class DailyKothChallenge
{
    public int id;

    /// <summary>The level ids the challenge is played on.</summary>
    public int[] level;

    public string descriptionKey;
    public string[] descriptionReplaceStrings;

    public string leaderboardIdiOS;
    public string leaderboardIdAndroid;

    /// <summary>The scores the three stars ask for (shown to the player; getStars decides).</summary>
    public int star1;
    public int star2;
    public int star3;

    /// <summary>The score is a time in hundredths of a second.</summary>
    public bool scoreIsTime;

    /// <summary>The score is a length in hundredths of a metre.</summary>
    public bool scoreIsLength;

    /// <summary>The stars (0 to 3) a score earns.</summary>
    public Func<int, int> getStars;

    /// <summary>Whether the first score beats the second (the stored best).</summary>
    public Func<int, int, bool> isBetterThan;

    public DailyKothChallenge(int id)
    {
        this.id = id;
    }
}
