/// <summary>
/// Single-member leaderboard enum; LeaderboardUpdated is its only value, zero.
/// </summary>
public enum DDLeaderboardEvents
{
    LeaderboardUpdated
}
