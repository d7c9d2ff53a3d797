/// <summary>
/// All resource realted events
/// </summary>
public enum DDSportsResourceEvents
{
    /// <summary>
    /// Energy use, shortfall and balance-change notifications.
    /// </summary>
    UsedEnergy,
    NotEnoughEnergy,
    EnergyUpdated
}
