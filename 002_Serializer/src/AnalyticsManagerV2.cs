using System.Collections.Generic;

/// <summary>
/// Fans each event out to every registered wrapper in registration order. Methods other than Init
/// throw if called before Init has built the list.
/// </summary>
public class AnalyticsManagerV2 : SingletonBase<AnalyticsManagerV2>
{
	#region Enums

	public enum AdType
	{
		/// <summary>
		/// Unknown is first, so a default AdType value is Unknown.
		/// </summary>
		Unknown,
		Interstitial,
		RewardedVideo,
		MatchEndCards,
		MatchEndSpinner,
		Rematch
	}

	// Add different kind of products (entities) that can be payed through AppLovin
	public enum PaymentType
	{
		/// <summary>
		/// Unknown is the only member, so every payment is sent with this type.
		/// </summary>
		Unknown
	}

	// Add different kind of products (entities) that can be reward through AppLovin
	public enum RewardType
	{
		Unknown,
		Coins,
		Energy,
		Skin
	}

	#endregion

	private List<IAnalyticsWrapperV2> _analyticsServices;

	/// <summary>
	/// Inits the service wrappers.
	/// </summary>
	public System.Collections.IEnumerator Init()
	{
		// Running Init again replaces the list and registers and initialises fresh wrappers.
		_analyticsServices = new List<IAnalyticsWrapperV2>();

		// Register the services
        _analyticsServices.Add(new MelrizaWrapper());
        

		// Init all services
		foreach (IAnalyticsWrapperV2 service in _analyticsServices)
			service.Init();

		// If we have the consent of the player to send data, permit the services to send
		foreach (IAnalyticsWrapperV2 service in _analyticsServices)
			service.CanCollectData(DataCollectionSettings.IsAllowedToCollectData);
		
		// Yields one frame so callers can run Init as a coroutine. All the work above runs
		// synchronously before the yield.
		yield return null;
	}

	/// <summary>
	/// When the game has started send the event to the active services
	/// </summary>
	public void GameStarted()
	{
		foreach (IAnalyticsWrapperV2 service in _analyticsServices)
		{
			// Logging happens only in development builds. The event is sent either way.
			if (Debug.isDebugBuild)
				Debug.Log("Sending Event - SendGameStarted - to - "+service.GetType());
			
			service.SendGameStarted();
		}
	}

	// ADS

	/// <summary>
	/// When an ad is requested by the game logic. Permits to correlate with AdClicked or AdViewed if success.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="location">Location.</param>
	public void AdStarted(AdType type, string location)
	{
		foreach (IAnalyticsWrapperV2 service in _analyticsServices)
		{
			if (Debug.isDebugBuild)
				Debug.Log("Sending Event - AdStarted - to - "+service.GetType());
			
			service.AdStarted(type, location);
		}
	}

	/// <summary>
	/// When an ad is successfully shown
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="location">Location.</param>
	/// <param name="reward">Name of the thing player received in exchange of seeing the Ad.</param>
	public void AdViewed(AdType type, string location, string reward)
	{
		foreach (IAnalyticsWrapperV2 service in _analyticsServices)
		{
			if (Debug.isDebugBuild)
				Debug.Log("Sending Event - AdViewed - to - "+service.GetType());
			
			service.AdViewed(type, location, reward);
		}
	}

	// PAYMENT

	/// <summary>
	/// Send a IAP payment event from AppLovin to our system to understand more info
	/// </summary>
	/// <param name="type">Type of product bought like coins/premium/powerup</param>
	/// <param name="productId">Product identifier.</param>
	/// <param name="valueInUsd">Value in usd</param>
	public void Payment(PaymentType type, string productId, float valueInUsd, float valueInUsedCurrency, string currencyUsed)
	{
		foreach (IAnalyticsWrapperV2 service in _analyticsServices)
		{
			if (Debug.isDebugBuild)
				Debug.Log("Sending Event - Payment - to - "+service.GetType());
			
			// valueInUsd and valueInUsedCurrency are passed through unchanged, with no conversion
			// here.
			service.Payment(type, productId, valueInUsd, valueInUsedCurrency, currencyUsed);
		}
	}

	// REWARD

	/// <summary>
	/// Sends a reward given to the user.
	/// </summary>
	/// <param name="type">Type of reward</param>
	/// <param name="name">Name of reward</param>
	/// <param name="amount">Amount given</param>
	/// <param name="rewardSource">Where is the reward from? AppLovin or packaged with app?</param>
	/// <param name="rewardSourceProductId">Product identifier.</param>
	/// <param name="wasDuplicate">If set to <c>true</c> was duplicate.</param>
	public void Reward(RewardType type, string name, int amount, string rewardSource, string rewardSourceProductId, bool wasDuplicate)
	{
		foreach (IAnalyticsWrapperV2 service in _analyticsServices)
		{
			if (Debug.isDebugBuild)
				Debug.Log("Sending Event - Reward - to - "+service.GetType());
			
			// wasDuplicate and the source fields are forwarded as given, with no deduplication
			// here.
			service.Reward(type, name, amount, rewardSource, rewardSourceProductId, wasDuplicate);
		}
	}

	/// <summary>
	/// Sends to the service which tutorial step the user just finished
	/// </summary>
	/// <param name="stepName">Step name.</param>
	/// <param name="stepNumber">Step number.</param>
	/// <param name="groupNumber">Group number.(Sequences)</param>
	public void TutorialStep(string stepName, int stepNumber, int groupNumber)
	{
		foreach (IAnalyticsWrapperV2 service in _analyticsServices)
		{
			if (Debug.isDebugBuild)
				Debug.Log("Sending Event - TutorialStep - to - "+service.GetType());
			
			service.TutorialStep(stepName, stepNumber, groupNumber);
		}
	}

	/// <summary>
	/// Permits to identity a/b testing number for deeper measurements
	/// </summary>
	/// <param name="experimentName">Experiment name.</param>
	/// <param name="variant">Variant.</param>
	/// <param name="wasOnline">If set to <c>true</c> was online.</param>
	public void SetABTestGroup(string experimentName, string variant, bool wasOnline)
	{
		foreach (IAnalyticsWrapperV2 service in _analyticsServices)
		{
			if (Debug.isDebugBuild)
				Debug.Log("SetABTestGroup - to - "+service.GetType());
			
			service.SetABTestGroup(experimentName, variant, wasOnline);
		}
	}
}
