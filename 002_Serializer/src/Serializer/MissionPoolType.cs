namespace Serializer
{
    /// <summary>
    /// Which pool of missions a MissionPool is: the daily challenges or the missions of the
    /// progression trees.
    /// </summary>
    public enum MissionPoolType
    {
        DailyChallenges,
        Missions
    }
}
