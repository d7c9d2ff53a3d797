/*
 * Plays one rewarded video at a time through a Unity Ads network built when the singleton wakes.
 * Show first asks the network whether an ad is ready and, if not, calls onFailed at once.
 * Otherwise it keeps the request's reward details and callbacks in fields, logs the ad start, and
 * asks the network to show the ad. The network later reports the outcome to OnRewardedAdEnded,
 * which reads those fields. The fields hold one request at a time, so a Show made before the
 * previous ad ends replaces them.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Utils;

/// <summary>
/// Shows rewarded video ads. Of the three callbacks exactly one runs: onRewarded when the ad was
/// watched to the end (after the coin reward, if any, is given), onSkipped when it was closed
/// early, onFailed when no ad could be shown.
/// </summary>
public class AdsHelper : SingletonBase<AdsHelper>
{
	[SerializeField]
	private string _gameId = "YOUR_GAME_ID";

	[SerializeField]
	private string _rewardedPlacementId = "rewardedVideo";

	private IAdNetwork _rewardedVideo;

	private AdRewardType _rewardType;
	private AnalyticsManagerV2.AdType _adType;
	private string _location;
	private string _rewardName;
	private int _coinReward;
	private Action _onRewarded;
	private Action _onFailed;
	private Action _onSkipped;

	protected override void OnAwake()
	{
		// OnRewardedAdEnded is passed as the network's completion callback, so every outcome comes
		// back through it; Show relies on this having run first.
		_rewardedVideo = new UnityAdsNetwork(_gameId, _rewardedPlacementId, OnRewardedAdEnded);
		_rewardedVideo.Initialize();
	}

	public void ShowRewardedAd(string placementId, AdRewardType rewardType, string location, int coinReward, Action onRewarded, Action onFailed, string rewardName, Action onSkipped)
	{
		Show(placementId, rewardType, AnalyticsManagerV2.AdType.RewardedVideo, location, coinReward, rewardName, onRewarded, onFailed, onSkipped);
	}

	public void ShowRewardedAd(AdRewardType rewardType, int coinReward, string location, AnalyticsManagerV2.AdType adType, Action onRewarded, Action onFailed, Action onSkipped)
	{
		// Callers of this overload give no placement id, and the reward's analytics name is taken
		// from the reward type.
		Show(string.Empty, rewardType, adType, location, coinReward, rewardType.ToString(), onRewarded, onFailed, onSkipped);
	}

	private void Show(string placementId, AdRewardType rewardType, AnalyticsManagerV2.AdType adType, string location, int coinReward, string rewardName, Action onRewarded, Action onFailed, Action onSkipped)
	{
		if (!_rewardedVideo.IsAdReady())
		{
			Debug.Log("AdsHelper: no ad ready for " + rewardType);
			if (onFailed != null)
			{
				onFailed();
			}
			return;
		}
		_rewardType = rewardType;
		_adType = adType;
		_location = location;
		// A null or empty reward name falls back to the reward type's name.
		_rewardName = string.IsNullOrEmpty(rewardName) ? rewardType.ToString() : rewardName;
		_coinReward = coinReward;
		_onRewarded = onRewarded;
		_onFailed = onFailed;
		_onSkipped = onSkipped;
		SingletonBase<AnalyticsManagerV2>.Instance.AdStarted(adType, location);
		_rewardedVideo.Show(placementId);
	}

	private void OnRewardedAdEnded(ShowResult result)
	{
		Action callback;
		switch (result)
		{
			case ShowResult.Finished:
				SingletonBase<AnalyticsManagerV2>.Instance.AdViewed(_adType, _location, _rewardName);
				// AdViewed is logged and any positive coin reward is given before onRewarded runs;
				// a zero or negative reward gives no coins.
				if (_coinReward > 0)
				{
					SingletonBase<ResourceManager>.Instance.GiveCoins(_coinReward, "Ad " + _rewardType);
				}
				callback = _onRewarded;
				break;
			case ShowResult.Skipped:
				callback = _onSkipped;
				break;
			// Any result other than Finished or Skipped counts as a failure.
			default:
				callback = _onFailed;
				break;
		}
		// The callbacks are cleared before one is invoked, so a callback that starts another ad
		// keeps the new request's callbacks.
		_onRewarded = _onFailed = _onSkipped = null;
		if (callback != null)
		{
			callback();
		}
	}
}
