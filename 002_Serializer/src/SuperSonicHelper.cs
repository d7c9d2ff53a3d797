/*
 * A singleton that holds ad state: the current reward type, the event sources, the flying-coins
 * and interstitial flags, locale data and the coin reward.
 */
using UnityEngine;

public class SuperSonicHelper : SingletonBase<SuperSonicHelper>
{
    Utils.AdRewardType _currentAdRewardType;

    private string _from = string.Empty;
    private string _interstitialFrom = string.Empty;

    public ParticleSystem flyingCoinsParticle;
    private bool _flyingCoinsNeeded = false;

    private bool _interstitialReady = false;

    private string language;
    private string utcOffset;

    private int _coinReward;
}
