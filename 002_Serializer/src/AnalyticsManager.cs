/*
 * Fans every call out to each analytics wrapper in its list, and in this code the list holds one
 * GAWrapper. The list is filled in OnAwake, which first initialises every wrapper and then passes
 * each the consent flag read from DataCollectionSettings. CollectData sends a later change of
 * consent to all wrappers. Each Log method passes its arguments unchanged to the wrapper method of
 * the same name. None of the methods filter or reshape the data.
 */
using System.Collections.Generic;

/// <summary>
/// The older analytics front door: fans each event out to every registered IAnalyticsWrapper in
/// registration order. The wrappers are registered when the manager wakes, so the first call sets
/// it up.
/// </summary>
public class AnalyticsManager : SingletonBase<AnalyticsManager>
{
	#region Enums

	/// <summary>
	/// Names of the custom events passed unchanged to each wrapper's LogEventCustom.
	/// </summary>
	public enum SportsCustomEventType
	{
		StartSuperSoccer1P,
		StartSuperSoccer2P,
		StartSuperSoccerTournament1P,
		FirstTimeInStore
	}

	public enum SportsFacebookEvents
	{
	}

	public enum MissionEvent
	{
	}

	public enum SkinAnalytics
	{
	}

	public enum PrizeMachineAnalytics
	{
	}

	public enum ProductStateEnum
	{
		PurchaseOpened
	}

	public enum AdAnalytics
	{
		AdOffered
	}

	public enum TournamentAnalytics
	{
		StartedRound,
		WinRound,
		LostRound,
		TournamentWon
	}

	public enum TournamentPrizeAnalytics
	{
		PrizeClaimed
	}

	#endregion

	/// <summary>
	/// The list is created only in OnAwake, so every method below assumes the singleton has woken.
	/// </summary>
	private List<IAnalyticsWrapper> _analyticsServices;

	/// <summary>
	/// Registers and initialises the services, then lets them collect only with the player's
	/// consent.
	/// </summary>
	protected override void OnAwake()
	{
		_analyticsServices = new List<IAnalyticsWrapper>();

		// Register the services
		_analyticsServices.Add(new GAWrapper());

		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.Initialize();

		// Consent is applied only after every wrapper has been initialised, and only from the
		// setting as it stands at wake; later changes must go through CollectData.
		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.CollectData(DataCollectionSettings.IsAllowedToCollectData);
	}

	/// <summary>
	/// Passes a consent change from the settings on to every wrapper at runtime.
	/// </summary>
	public void CollectData(bool canCollect)
	{
		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.CollectData(canCollect);
	}

	public void LogEvent(string name, Dictionary<string, object> parameters)
	{
		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.LogEvent(name, parameters);
	}

	/// <summary>
	/// The parameters default to null and are passed on as given.
	/// </summary>
	public void LogEventCustom(SportsCustomEventType type, Dictionary<string, string> analyticsParameters = null)
	{
		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.LogEventCustom(type, analyticsParameters);
	}

	public void LogFirstTimeFlow(int phase)
	{
		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.LogFirstTimeFlow(phase);
	}

	public void LogEventProduct(string location, ProductStateEnum productState, string productSKU)
	{
		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.LogEventProduct(location, productState, productSKU);
	}

	public void LogEventAdAnalytics(AdAnalytics eventType, string location)
	{
		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.LogEventAdAnalytics(eventType, location);
	}

	public void LogEventTournament(TournamentAnalytics eventType, string currentSeason, int currentValue, int lifetimeValue, int roundNumber)
	{
		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.LogEventTournament(eventType, currentSeason, currentValue, lifetimeValue, roundNumber);
	}

	public void LogEventTournamentFirstTime(TournamentAnalytics eventType, int round, bool newPlayer)
	{
		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.LogEventTournamentFirstTime(eventType, round, newPlayer);
	}

	public void LogEventTournamentPrize(TournamentPrizeAnalytics eventType, string season, string tier, bool newPlayer)
	{
		foreach (IAnalyticsWrapper service in _analyticsServices)
			service.LogEventTournamentPrize(eventType, season, tier, newPlayer);
	}
}
