/// <summary>
/// Declares the analytics backend contract: setup, a data-collection switch, and event logging.
/// Generic LogEvent overloads take a name alone, a parameter dictionary, or one named numeric
/// value, while the other methods each fix one event kind and its fields. Overload choice follows
/// the static type of the argument, so an int literal goes to the int overload rather than the long
/// or double one.
/// </summary>
public interface IAnalyticsWrapper
{
    void Initialize();
    /// <summary>
    /// Takes a flag, so the same call can switch collection on or off.
    /// </summary>
    void CollectData(bool canCollect);
    void LogEvent(string name);
    void LogEvent(string name, System.Collections.Generic.Dictionary<string, object> parameters);
    void LogEvent(string name, string paramName, double param);
    void LogEvent(string name, string paramName, float param);
    void LogEvent(string name, string paramName, long param);
    void LogEvent(string name, string paramName, int param);
    void LogEventMenuEntered(string menuEnter, string menuExit);
    void LogEventMenuExited(string menu);
    /// <summary>
    /// analyticsParameters defaults to null, so implementations receive null, not an empty
    /// dictionary, when callers omit it.
    /// </summary>
    void LogEventCustom(AnalyticsManager.SportsCustomEventType type, System.Collections.Generic.Dictionary<string, string> analyticsParameters = null);
    void LogEventSeasonEnd(string rank);
    void LogEventCoinsSpent(string eventName, string param, int value);
    void LogEventTicketsSpent(string eventName, string param, int value);
    /// <summary>
    /// value defaults to float.NaN, so a caller that gives no value passes NaN rather than zero,
    /// and implementations can test float.IsNaN to tell an omitted value from 0.
    /// </summary>
    void LogEventFacebook(AnalyticsManager.SportsFacebookEvents type, System.Collections.Generic.Dictionary<string, string> analyticsParameters = null, float value= float.NaN);
    void LogEventOutgoing(string target, string url);
    void LogEventNodeStateChanged(Serializer.TreeNodeDataObject.NodeStateEnum newNodeState, Serializer.TreeNodeDataObject.NodeStateEnum oldNodeState, Serializer.TreeNodeDataObject node, string category, string tree);
    void LogMissionEvent(AnalyticsManager.MissionEvent missionEvent, int missionId, string category, string tree);
    void LogFirstTimeFlow(int phase);
    void LogEventSkin(AnalyticsManager.SkinAnalytics type, SkinGroups skinGroup, string skinId);
    void LogEventPrizeMachine(AnalyticsManager.PrizeMachineAnalytics type, string data);
    void LogEventProduct(string location, AnalyticsManager.ProductStateEnum productState, string productSKU);
    void LogEventAdAnalytics(AnalyticsManager.AdAnalytics eventType, string location);
    void LogEventTournament(AnalyticsManager.TournamentAnalytics eventType, string currentSeason, int currentValue, int lifetimeValue, int roundNumber);
    void LogEventTournamentPrize(AnalyticsManager.TournamentPrizeAnalytics eventType, string season, string tier, bool newPlayer); 
    void LogEventTournamentFirstTime(AnalyticsManager.TournamentAnalytics eventType, int round, bool newPlayer);
    void LogEventResourceUsage(string resource, int amount, string location, int resourceLeft);
}
