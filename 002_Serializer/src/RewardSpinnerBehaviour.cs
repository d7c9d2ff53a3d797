/*
 * Runs a reward wheel. OnEnable resets buttons, effects and rotation, rebuilds _currentRewards as
 * common, then rare, then legendary items, and gives each item a stop weight. UnLockWheel, also
 * called by the debug-only SkipAd, swaps the ad and decline buttons for the roll button.
 * RollWheel's coroutine picks the jackpot or a weighted index, spins the wheel to an angle derived
 * from it, plays win effects and grants the reward. Hide animates out and deactivates the object.
 * _isRolling blocks rolling and hiding while either runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class RewardSpinnerBehaviour : MonoBehaviour
{
    [SerializeField]
    private float _jackpotPercent = 2f;

    [SerializeField]
    private float _commonWeightAppear = 50;
    [SerializeField]
    private float _rareWeightAppear = 30;
    [SerializeField]
    private float _legendaryWeightAppear = 20;

    [SerializeField]
    private float _commonWeightStop = 75;
    [SerializeField]
    private float _rareWeightStop = 20;
    [SerializeField]
    private float _legendaryWeightStop = 5;

    [SerializeField]
    private Transform[] _rewardImagePositions;
    [SerializeField]
    private List<RewardSpinnerItem> _CommonRewards = new List<RewardSpinnerItem>();
    [SerializeField]
    private List<RewardSpinnerItem> _RareRewards = new List<RewardSpinnerItem>();
    [SerializeField]
    private List<RewardSpinnerItem> _LegendaryRewards = new List<RewardSpinnerItem>();

    [SerializeField]
    private RewardSpinnerItem _jackpotReward = new RewardSpinnerItem();

    [SerializeField]
    private Image[] _slotBackgrounds;

    [SerializeField]
    private float _rollTime = 3f;
    [SerializeField]
    private RectTransform _wheelGameObject;
    [SerializeField]
    private AnimationCurve _rollCurve;
    [SerializeField]
    private float _spins = 750f;

    [SerializeField]
    private GameObject _watchAdButton;
    [SerializeField]
    private GameObject _fingerGameObject;
    [SerializeField]
    private GameObject _rollButton;
    [SerializeField]
    private GameObject _noThanksButton;
    [SerializeField]
    private ParticleSystem _fireSplash;
    [SerializeField]
    private ParticleSystem _burningEffect;
    [SerializeField]
    private ParticleSystem _winEffect;
    [SerializeField]
    private ParticleSystem _jackpotEffect;
    [SerializeField]
    private List<ParticleSystem> _spinParticles = new List<ParticleSystem>();

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private Sprite _coinPopupSprite;
    [SerializeField]
    private Sprite _boltPopupSprite;
    [SerializeField]
    private Sprite _ticketPopupSprite;

    [SerializeField]
    private Sprite _hotBoltPopupSprite;
    [SerializeField]
    private Sprite _hotTicketPopupSprite;

    [SerializeField]
    private Color _rareColor;
    [SerializeField]
    private Color _legendaryColor;

    [SerializeField]
    private GameObject _debugSkipButton;

    private bool _isRolling;

    /// <summary>
    /// Order matters here: an index into this list also picks the wheel angle and the entry of
    /// _rewardImagePositions to animate.
    /// </summary>
    private List<RewardSpinnerItem> _currentRewards = new List<RewardSpinnerItem>();
    private List<GameObject> _rewardImages = new List<GameObject>();

    Action _closeAction;
#region UnityCallbacks
    private void OnEnable()
    {
        if (Debug.isDebugBuild)
        {
            this._debugSkipButton.SetActive(true);
        }

        this._noThanksButton.SetActive(true);
        this._burningEffect.Stop();
        this._watchAdButton.SetActive(true);
        _isRolling = false;
        this._rollButton.SetActive(false);
        this._wheelGameObject.rotation = Quaternion.identity;
        this._currentRewards = new List<RewardSpinnerItem>();
        this._currentRewards.AddRange(_CommonRewards);
        this._currentRewards.AddRange(_RareRewards);
        this._currentRewards.AddRange(_LegendaryRewards);
        SetSpinningParticles(true);
        SetWeigthsToRewards();
        // StartIdleMode runs after one second of scaled time, switching from spin particles to the
        // idle fire effects.
        Invoke("StartIdleMode", 1);
    }

	#endregion

	void SetWeigthsToRewards()
    {
        foreach(var item in _CommonRewards)
        {
            // Stop weight is divided by appear weight. With the default values, each common item
            // gets 75/50 = 1.5, each rare 20/30 ≈ 0.67 and each legendary 5/20 = 0.25. An appear
            // weight under 0.01 gives 0 rather than dividing.
            item.WeigthToStop = _commonWeightAppear < 0.01f ? 0 : _commonWeightStop / _commonWeightAppear;
        }

        foreach (var item in _RareRewards)
        {
            item.WeigthToStop = _rareWeightAppear < 0.01f ? 0 : _rareWeightStop / _rareWeightAppear;
            // Only rare and legendary items get a background color; common ones keep Color.clear.
            item.BgColor = _rareColor;
        }

        foreach (var item in _LegendaryRewards)
        {
            item.WeigthToStop = _legendaryWeightAppear < 0.01f ? 0 : _legendaryWeightStop / _legendaryWeightAppear;
            item.BgColor = _legendaryColor;
        }
    }

    void StartIdleMode()
    {
        SetSpinningParticles(false);
        this._fireSplash.Play();
        this._burningEffect.Play();
    }

    void SetSpinningParticles(bool value)
    {
        foreach (var particle in _spinParticles)
        {
            if (value)
            {
                particle.Play();
            }
            else
            {
                particle.Stop();
            }
        }
    }

    public void UnLockWheel()
    {
        this._watchAdButton.SetActive(false);
        this._noThanksButton.SetActive(false);
        this._rollButton.SetActive(true);
    }
    public void RollWheel()
    {
        if (this._isRolling)
            return;
        this._rollButton.SetActive(false);
        _isRolling = true;
        StartCoroutine(RollCoroutine());
    }

    IEnumerator RollCoroutine()
    {
        float timeElapsed = 0;
        float rollAmount = _spins * 360;
        var isJackpot = UnityEngine.Random.Range(0f, 100) < _jackpotPercent;
        int rewardIndex = -1;

        if (isJackpot)
        {
            // Every roll turns whole circles (750 × 360 = 270000 degrees by default) plus an
            // offset that sets where it lands; the jackpot offset is 19.
            rollAmount += 19;
        }
        else
        {
            rewardIndex = RandomlyChooseRewardIndex();
            // Each index step shifts the landing angle by 54 degrees: index 5 adds 65, index 2
            // adds 65 + 3 × 54 = 227, and index 0 adds 335.
            rollAmount += 65 + ((5 - rewardIndex) * 54);
        }

        var rotation = this._wheelGameObject.rotation.eulerAngles;

        SetSpinningParticles(true);
        this._burningEffect.Stop();

        while (timeElapsed < 1)
        {
            // rotation.z is overwritten from the curve each frame rather than added to. The final
            // angle therefore depends only on rollAmount and the curve's end value.
            rotation.z = -_rollCurve.Evaluate(timeElapsed) * rollAmount;
            _wheelGameObject.rotation = Quaternion.Euler(rotation);
            // Unscaled time keeps the spin independent of Time.timeScale; progress reaches 1 after
            // _rollTime seconds.
            timeElapsed += Time.unscaledDeltaTime / _rollTime;
            yield return null;
        }

        // The last loop frame may stop short of 1, so the end pose is set here.
        rotation.z = -_rollCurve.Evaluate(1) * rollAmount;
        _wheelGameObject.rotation = Quaternion.Euler(rotation);

        SetSpinningParticles(false);
        this._fireSplash.Play();

        if (!isJackpot)
        {
            this._winEffect.Play();
            this._animator.Play("jump");
            this._rewardImagePositions[rewardIndex].GetComponent<Animator>().Play("jump");
        }
        else
        {
            this._winEffect.Play();
            this._animator.Play("jump");
            // The jackpot always animates the image at position 6, so that array needs at least
            // seven entries.
            this._rewardImagePositions[6].GetComponent<Animator>().Play("jump");
        }

        yield return new WaitForSecondsRealtime(1.2f);
        // _isRolling is cleared only after the 1.2 s realtime pause, so Hide and RollWheel stay
        // blocked until then.
        this._isRolling = false;

        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(CalveViaSpinnerEvents.Ignore.ToString(), null);

        if (isJackpot)
        {
            GiveReward(this._jackpotReward);
        }
        else
        {
            GiveReward(this._currentRewards[rewardIndex]);
        }
    }

    private int RandomlyChooseRewardIndex()
    {
        float totalWeight = 0;
        
        foreach(RewardSpinnerItem reward in this._currentRewards)
        {
            totalWeight += reward.WeigthToStop;
        }

        // Walks the list, subtracting weights until the remainder goes negative. With weights
        // [1.5, 1.5, 0.67] and a draw of 2.0, the remainder goes to 0.5, then −1.0, so index 1 is
        // returned.
        float randomWeight = UnityEngine.Random.Range(0, totalWeight);

        int idx = 0;
        foreach (RewardSpinnerItem reward in this._currentRewards)
        {
            randomWeight -= reward.WeigthToStop;

            if (randomWeight < 0)
            {
                return idx;
            }

            idx++;
        }

        // Reached when no subtraction goes below zero, such as a draw equal to the total or
        // all-zero weights.
        return 0;
    }

    public void Hide()
    {
        if (this._isRolling)
            return;
        this._burningEffect.Stop();
        // Setting _isRolling here blocks RollWheel and repeat Hide calls during the hide
        // animation; OnEnable clears it.
        this._isRolling = true;
        _animator.Play("hide");
        StartCoroutine(DisableGameObject());
    }

    IEnumerator DisableGameObject()
    {
        yield return new WaitForSecondsRealtime(1f);
        if (this._closeAction != null)
        {
            this._closeAction();
        }
        yield return null;
        this.gameObject.SetActive(false);
    }

    private List<RewardSpinnerItem> GetRandomRarityList()
    {
        // Picks a rarity list by appear weights. With 50/30/20, a draw of 85 is above 80 and gives
        // legendary, 60 is above 50 and gives rare, and 40 gives common.
        var itemChance = UnityEngine.Random.Range(0f, this._commonWeightAppear + this._rareWeightAppear + this._legendaryWeightAppear);

        if (itemChance > (this._commonWeightAppear + this._rareWeightAppear))
        {
            return _LegendaryRewards;
        }
        else if (itemChance > this._commonWeightAppear)
        {
            return _RareRewards;
        }
        else
        {
            return _CommonRewards;
        }
    }

    void GiveReward(RewardSpinnerItem reward)
    {
        var rewardValue = reward.Value;

        var rewardType = reward.Type;

        switch (rewardType)
        {
            case AnalyticsManagerV2.RewardType.Coins:
                ResourceManager.Instance.GiveCoins(rewardValue, "spinner");
                Debug.Log("Gave coins: "+ rewardValue);
                break;
            case AnalyticsManagerV2.RewardType.Energy:
                ResourceManager.Instance.GiveRawEnergy(rewardValue, "spinner");
                Debug.Log("Gave Energy: " + rewardValue);
                break;
            case AnalyticsManagerV2.RewardType.Skin:

                // Skin rewards ignore Value and grant a random skin part instead.
                var randomSkin = ContentProvider.Instance.GetRandomSkinPartPrize();
                ContentProvider.Instance.GivePrize(randomSkin);
                Debug.Log("Gave Skin: " + randomSkin.PrizeType);
                break;
        }
        // The sound and save run for every reward type, including types the switch does not
        // handle.
        AudioManager.Instance.FXPlayOneShot("slot_machine_victory");
        GameManager.Instance.SaveGame();
    }

    #region AdListener

    public void SkipAd()
    {
        // Only works in debug builds; release builds ignore the call.
        if (!Debug.isDebugBuild)
            return;
        UnLockWheel();
    }
#endregion
}

/// <summary>
/// One wheel entry: reward type, amount and image prefab, plus a stop weight and background color
/// computed at runtime and hidden from the inspector.
/// </summary>
[Serializable]
public class RewardSpinnerItem
{
    public AnalyticsManagerV2.RewardType Type;
    public int Value;
    public GameObject RewardImagePrefab;
    [HideInInspector]
    public float WeigthToStop;
    [HideInInspector]
    public Color BgColor = Color.clear;
}
