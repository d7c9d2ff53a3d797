/*
 * Every public logging method builds an event name, an optional parameter dictionary, a value
 * string and an optional float, then calls the private Send. Send drops the call while _canCollect
 * is false; otherwise it forwards the call to the subclass's SendAnalytic. Enum arguments enter
 * names through their ToString. Where a number serves as the event's value, it is passed both as
 * text and as val. This base class needs no call before logging, since its Initialize does
 * nothing.
 */
using System.Collections.Generic;

/// <summary>
/// Base of the older analytics wrappers: turns each IAnalyticsWrapper call into one event string
/// (parts joined by ':') with its parameters, and hands it to SendAnalytic unless the player has
/// withheld consent to collect data.
/// </summary>
public abstract class BaseWrapper : IAnalyticsWrapper
{
    /// <summary>
    /// Starts true, so events go out until CollectData(false) is called; only CollectData changes
    /// it.
    /// </summary>
    private bool _canCollect = true;

    /// <summary>
    /// value is string.Empty when the event carries no single value.
    /// </summary>
    protected abstract void SendAnalytic(string finalEventString, Dictionary<string, object> parameters, string value, float val = float.NaN);

    public virtual void Initialize()
    {
    }

    /// <summary>
    /// Send reads the flag on each call, so a change affects only events logged afterwards.
    /// </summary>
    public virtual void CollectData(bool canCollect)
    {
        _canCollect = canCollect;
    }

    /// <summary>
    /// Null parameters become an empty dictionary, so SendAnalytic never receives null; val stays
    /// NaN unless the caller passes a number.
    /// </summary>
    private void Send(string finalEventString, Dictionary<string, object> parameters, string value, float val = float.NaN)
    {
        if (!_canCollect)
            return;
        SendAnalytic(finalEventString, parameters ?? new Dictionary<string, object>(), value, val);
    }

    /// <summary>
    /// A null source gives an empty dictionary; each string value is stored as an object under the
    /// same key.
    /// </summary>
    private static Dictionary<string, object> ToObjects(Dictionary<string, string> parameters)
    {
        var result = new Dictionary<string, object>();
        if (parameters != null)
        {
            foreach (KeyValuePair<string, string> parameter in parameters)
                result.Add(parameter.Key, parameter.Value);
        }
        return result;
    }

    public void LogEvent(string name)
    {
        Send(name, null, string.Empty);
    }

    public void LogEvent(string name, Dictionary<string, object> parameters)
    {
        Send(name, parameters, string.Empty);
    }

    /// <summary>
    /// The four one-parameter overloads differ only in the boxed type they store, so SendAnalytic
    /// sees the double, float, long or int as it was passed. A null paramName makes the dictionary
    /// initializer throw ArgumentNullException.
    /// </summary>
    public void LogEvent(string name, string paramName, double param)
    {
        Send(name, new Dictionary<string, object> { { paramName, param } }, string.Empty);
    }

    public void LogEvent(string name, string paramName, float param)
    {
        Send(name, new Dictionary<string, object> { { paramName, param } }, string.Empty);
    }

    public void LogEvent(string name, string paramName, long param)
    {
        Send(name, new Dictionary<string, object> { { paramName, param } }, string.Empty);
    }

    public void LogEvent(string name, string paramName, int param)
    {
        Send(name, new Dictionary<string, object> { { paramName, param } }, string.Empty);
    }

    public void LogEventMenuEntered(string menuEnter, string menuExit)
    {
        // Example: menuEnter "Shop" and menuExit "Main" give the event "Menu:Entered:Shop" with
        // From = "Main".
        Send("Menu:Entered:" + menuEnter, new Dictionary<string, object> { { "From", menuExit } }, string.Empty);
    }

    public void LogEventMenuExited(string menu)
    {
        Send("Menu:Exited:" + menu, null, string.Empty);
    }

    public void LogEventCustom(AnalyticsManager.SportsCustomEventType type, Dictionary<string, string> analyticsParameters = null)
    {
        Send("Custom:" + type, ToObjects(analyticsParameters), string.Empty);
    }

    public void LogEventSeasonEnd(string rank)
    {
        // The rank travels as the value string, not as a parameter, and val stays NaN.
        Send("SeasonEnd", null, rank);
    }

    public void LogEventCoinsSpent(string eventName, string param, int value)
    {
        // Example: eventName "Shop", param "Hat" and value 30 give "CoinsSpent:Shop:Hat", value
        // "30" and val 30.
        Send("CoinsSpent:" + eventName + ":" + param, null, value.ToString(), value);
    }

    public void LogEventTicketsSpent(string eventName, string param, int value)
    {
        Send("TicketsSpent:" + eventName + ":" + param, null, value.ToString(), value);
    }

    public void LogEventFacebook(AnalyticsManager.SportsFacebookEvents type, Dictionary<string, string> analyticsParameters = null, float value = float.NaN)
    {
        // The NaN default means no value, so the string is empty and val stays NaN. Otherwise
        // ToString uses the current culture, so 1.5 may read "1,5".
        Send("Facebook:" + type, ToObjects(analyticsParameters), float.IsNaN(value) ? string.Empty : value.ToString(), value);
    }

    public void LogEventOutgoing(string target, string url)
    {
        Send("Outgoing:" + target, new Dictionary<string, object> { { "Url", url } }, string.Empty);
    }

    public void LogEventNodeStateChanged(Serializer.TreeNodeDataObject.NodeStateEnum newNodeState, Serializer.TreeNodeDataObject.NodeStateEnum oldNodeState, Serializer.TreeNodeDataObject node, string category, string tree)
    {
        // The new state goes into the name and the old one into the OldState parameter as text.
        Send("Node:" + tree + ":" + category + ":" + newNodeState, new Dictionary<string, object> { { "OldState", oldNodeState.ToString() } }, string.Empty);
    }

    public void LogMissionEvent(AnalyticsManager.MissionEvent missionEvent, int missionId, string category, string tree)
    {
        Send("Mission:" + tree + ":" + category + ":" + missionEvent, null, missionId.ToString(), missionId);
    }

    public void LogFirstTimeFlow(int phase)
    {
        Send("FirstTimeFlow", null, phase.ToString(), phase);
    }

    public void LogEventSkin(AnalyticsManager.SkinAnalytics type, SkinGroups skinGroup, string skinId)
    {
        Send("Skin:" + type + ":" + skinGroup, null, skinId);
    }

    public void LogEventPrizeMachine(AnalyticsManager.PrizeMachineAnalytics type, string data)
    {
        Send("PrizeMachine:" + type, null, data);
    }

    public void LogEventProduct(string location, AnalyticsManager.ProductStateEnum productState, string productSKU)
    {
        Send("Product:" + productState + ":" + location, null, productSKU);
    }

    public void LogEventAdAnalytics(AnalyticsManager.AdAnalytics eventType, string location)
    {
        Send("Ad:" + eventType, null, location);
    }

    public void LogEventTournament(AnalyticsManager.TournamentAnalytics eventType, string currentSeason, int currentValue, int lifetimeValue, int roundNumber)
    {
        Send("Tournament:" + eventType + ":" + currentSeason, new Dictionary<string, object>
        {
            { "Current", currentValue },
            { "Lifetime", lifetimeValue },
            { "Round", roundNumber },
        }, string.Empty);
    }

    public void LogEventTournamentPrize(AnalyticsManager.TournamentPrizeAnalytics eventType, string season, string tier, bool newPlayer)
    {
        // The tier is the value string and NewPlayer is stored as a boxed bool.
        Send("TournamentPrize:" + eventType + ":" + season, new Dictionary<string, object> { { "NewPlayer", newPlayer } }, tier);
    }

    public void LogEventTournamentFirstTime(AnalyticsManager.TournamentAnalytics eventType, int round, bool newPlayer)
    {
        Send("TournamentFirstTime:" + eventType, new Dictionary<string, object>
        {
            { "Round", round },
            { "NewPlayer", newPlayer },
        }, string.Empty);
    }

    public void LogEventResourceUsage(string resource, int amount, string location, int resourceLeft)
    {
        // The amount used is the value, both as text and as val, and what remains goes in Left;
        // amount 2 with 3 left gives value "2", val 2 and Left 3.
        Send("Resource:" + resource + ":" + location, new Dictionary<string, object> { { "Left", resourceLeft } }, amount.ToString(), amount);
    }
}
