/// <summary>
/// List of Ad Related events
/// </summary>
public enum DDSportsAdEvents
{
    /// <summary>
    /// Booster lifecycle events: available, tried, activated, ended.
    /// </summary>
    BoosterAvailable,
    BoosterActivated,
    BoosterEnded,
    BoosterTryToActivate
}


public enum Boosters
{
    None,
    Energy,
    Points
}
