using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The Unity Ads network: one placement; how each shown ad ended goes to the owner's callback.
/// </summary>
public class UnityAdsNetwork : IAdNetwork
{
	private readonly string _gameId;
	private readonly string _placementId;
	private readonly Action<ShowResult> _onAdEnded;

	public UnityAdsNetwork(string gameId, string placementId, Action<ShowResult> onAdEnded)
	{
		_gameId = gameId;
		_placementId = placementId;
		_onAdEnded = onAdEnded;
	}

	public void Initialize()
	{
		if (!Advertisement.isInitialized)
		{
			Advertisement.Initialize(_gameId, Debug.isDebugBuild);
		}
	}

	public void Show(string placementId = "")
	{
		Advertisement.Show(string.IsNullOrEmpty(placementId) ? _placementId : placementId, new ShowOptions { resultCallback = _onAdEnded });
	}

	public bool IsAdReady()
	{
		return Advertisement.IsReady(_placementId);
	}
}
