using System.Collections;
using Utils;

/// <summary>
/// The tournament season. Its name is the id of the tournament data asset (DDDatabase), so a new
/// asset starts a new season. The name of the season the player played last is kept, so a change
/// is noticed at start: the season counters start again and SeasonUpdated is raised.
/// </summary>
public static class TournamentSeasonManager
{
    private const string PreviousSeasonKey = "PreviousSeasonName";

    public static string CurrentSeasonName
    {
        get { return SingletonBase<DDDatabase>.Instance.TournamentData.Id; }
    }

    /// <summary>
    /// The season played before the current one, or "" before any season change.
    /// </summary>
    public static string PreviousSeasonName
    {
        get { return SingletonBase<GameManager>.Instance.GetString(PreviousSeasonKey); }
    }

    public static IEnumerator Init()
    {
        CheckSeason();
        yield break;
    }

    /// <summary>
    /// Returns true when the season differs from the one played last. The first season a player
    /// sees is recorded but is no change.
    /// </summary>
    public static bool CheckSeason()
    {
        GameManager gameManager = SingletonBase<GameManager>.Instance;
        string lastSeason = gameManager.GetString(DatabaseVariables.VariableString.SeasonName);
        string currentSeason = CurrentSeasonName;
        if (lastSeason == currentSeason)
        {
            return false;
        }

        gameManager.SetString(DatabaseVariables.VariableString.SeasonName, currentSeason);
        if (string.IsNullOrEmpty(lastSeason))
        {
            return false;
        }

        gameManager.SetString(PreviousSeasonKey, lastSeason);

        // The "current" round counters and tournaments won count this season only.
        SportsStatistics statistics = gameManager.PlayerData.SportsStatistics;
        statistics.CurrentTournamentRoundsWon = new SerializableDictionary<int, int>();
        statistics.CurrentTournamentRoundsStarted = new SerializableDictionary<int, int>();
        statistics.CurrentTournamentRoundsLost = new SerializableDictionary<int, int>();
        statistics.CurrentTournamentsWon = 0;
        gameManager.SaveGame();

        DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.SeasonUpdated, currentSeason);
        return true;
    }

    /// <summary>
    /// A player with no tournament record from any season before the current one.
    /// </summary>
    public static bool IsNewPlayer()
    {
        string currentSeason = CurrentSeasonName;
        foreach (string season in SingletonBase<GameManager>.Instance.PlayerData.SportsStatistics.seasonRank.Keys)
        {
            if (season != currentSeason)
            {
                return false;
            }
        }

        return true;
    }
}
