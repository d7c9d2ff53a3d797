/// <summary>
/// Tournament enum for point, trophy and season updates, round and tournament outcomes, and closing
/// popups.
/// </summary>
public enum DDSportsTournamentEvents
{
    PrizePointsUpdated,
    RankPointsUpdated,
    TiersUnopened,
    TournamentTrophiesUpdated,
    TournamentRoundWinsUpdated,
    RoundWon,
    TournamentWon,
    RoundStarted,
    RoundLost,
    SeasonUpdated,
    PointPopupClosed,
    TryToStartRound,
    SkinCustomizationClosed
}
