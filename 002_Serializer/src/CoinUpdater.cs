using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Shows a currency balance in the Text on this object and counts it toward the PlayerData value
/// each frame, with coin particles and a reward icon that flies into place.
/// </summary>
public class CoinUpdater : MonoBehaviour
{
    private Text _text;
    public Text plusCoinsText;
    private int _frame = 0;
    private bool _updating = false;
    public Utils.Currency currency = Utils.Currency.Coins;

    /// <summary>
    /// After we granted an award to the player, instead of waiting there and showing
    /// "Congratulations!", we will fade the appropriate item visual inside the reward
    /// panel and fly it into the location of the respective currency.
    /// </summary>
    private bool _runningGetAnimation = false;
	// item you got:
	public GameObject itemToGet;
	public GameObject itemImage;
    private float _getTimer;
    private float _getWaitTime = 0.2f;
    private float _getRunTime = 0.5f; // take .5 secs to fly.
    private int _getState; // 0 = inactive, 1 = wait, 2 = animating, 3 = pop
    [HideInInspector] public int getAmount = 1;
    /// <summary>
    /// We don't know how much will the player get until the new value - the one we
    /// want to animate to - is set to the player data. Therefore, we need to be
    /// able to override the default function of reading the amount owned so that
    /// we can increment our display coin count animation one by one until the
    /// desired amount balance is reached.
    /// </summary>
    private bool _overrideAmount = false;

    //////////////////////////////////////////// Plus Coins
    private bool _hasShownPlusCoins = false;
    private bool _hasStarted = false;
    public Transform _flyingCoins;
    private ParticleSystem _particles;
    private ParticleAttraction _particleAttraction;
    public Transform coinImage;

    public float baseWidth = 50;
    public float coinAmountMultiplier = 2.5f;
    public float coinLargeAmountLimiter = 5f;
    public RectTransform bg;
    public Transform IAPButton;

    void Start()
    {
        ReScaleCoinBar();

        if (_flyingCoins != null)
        {
            _particles = _flyingCoins.GetComponent<ParticleSystem>();

            _particleAttraction = _flyingCoins.GetComponent<ParticleAttraction>();
        }

        // runGetAnimation may run before Start; it then has already set the label to the balance
        // before the reward, and that must not be overwritten here.
        if (!_overrideAmount) {
            _text = GetComponent<Text>();
            if (currency == Utils.Currency.Coins)
            {
                // if coins were awarded from a mission, start from the previous balance...
                if (SingletonBase<GameManager>.Instance.coinsAwardedFromMission != 0)
                {
                    // Showing the balance before the mission reward makes Update see a gap and
                    // count up to the real balance. The award is cleared so a later Start does not
                    // subtract it again.
                    _text.text = (SingletonBase<GameManager>.Instance.PlayerData.coins - SingletonBase<GameManager>.Instance.coinsAwardedFromMission).ToString();
                    SingletonBase<GameManager>.Instance.coinsAwardedFromMission = 0;
                }
                else
                {
                    _text.text = SingletonBase<GameManager>.Instance.PlayerData.coins.ToString();
                }
            }
        }
            
	}

    void Update()
    {
        if (SingletonBase<GameManager>.Instance.PlayerData == null || _text == null) {
            return;
        }



        if (!_runningGetAnimation) {

            // The label must hold a plain integer; any other text makes int.Parse throw.
            int currentCoins = int.Parse(_text.text);
            int targetCoins = 0;

            if (currency == Utils.Currency.Coins)
            {
                targetCoins = SingletonBase<GameManager>.Instance.PlayerData.coins;
            }

            // _hasStarted stays true until the target is reached, so the particles and the delayed
            // start fire once per change, not every frame of the 0.7 s wait.
            if (targetCoins != currentCoins && !_updating && !_hasStarted)
            {
                ReScaleCoinBar();
                _hasStarted = true;

                if (targetCoins > currentCoins)
                {
                    // Increases wait 0.7 s so the coin burst plays before the number moves;
                    // decreases count at once.
                    Invoke("StartUpdating", 0.7f);

                    if (_flyingCoins != null)
                    {
                        // change emission rate of particles depending on coins.
                        int diff = targetCoins - currentCoins;

                        // Burst size with the default factors: a gap of 20 gives 50, and a gap of
                        // 100 gives 250, which is compressed to 100 + sqrt(150) * 5 = 161. The
                        // result is kept in 5..400.
                        int moneyCap = (int)(((float)diff) * coinAmountMultiplier);
                        if (moneyCap > 100)
                        {
                            moneyCap = (int)((100) + Mathf.Sqrt((float)(moneyCap - 100)) * coinLargeAmountLimiter);
                        }
                        moneyCap = Mathf.Clamp(moneyCap, 5, 400);

                        print(moneyCap);
                        ParticleSystem.EmissionModule emission = _particles.emission;
                        // MinMaxCurve is a struct copy, so it must be assigned back to the
                        // emission rate to take effect.
                        ParticleSystem.MinMaxCurve curve = emission.rate;
                        curve.constantMax = (float)moneyCap;
                        emission.rate = curve;

                        _particles.Play();

                        if(SingletonBase<GameManager>.Instance.activeScene == Utils.Scenes.Menu) SingletonBase<AudioManager>.Instance.FXPlayOneShot("MoneyBang", true);
                    }
                }
                else
                {
                    StartUpdating();
                }
            }

            if (currency == Utils.Currency.Keys && _updating == false) {
                _updating = true;
            }

            if (_updating)
            {
                // The "+N" and the shake show once per count, and are reset when the target is
                // reached.
                if (plusCoinsText != null && _hasShownPlusCoins == false)
                {
                    if (targetCoins - currentCoins > 0)
                    {
                        if (coinImage != null)
                            coinImage.GetComponent<CoinAnimation>().StartShaking();
                        if (plusCoinsText)
                            plusCoinsText.GetComponent<ShowCoinUpdate>().Show(targetCoins - currentCoins);
                    }

                    _hasShownPlusCoins = true;
                }

                int diffence = Mathf.Abs(currentCoins - targetCoins); // how different they are
                // Each frame moves 1/26 of the remaining gap, at least 1. A gap of 260 moves 10,
                // so the count slows near the end. Any gap under 52 moves 1 per frame.
                int stepping = Mathf.Max(diffence / 26, 1); // how much to move the coins each frame
                if (targetCoins > currentCoins) {
                    _text.text = (currentCoins + stepping).ToString();
                }
                else if (targetCoins < currentCoins) {
                    _text.text = (currentCoins - stepping).ToString();
                }
                else
                {
                    // Target reached: clear the flags so the next balance change starts a new
                    // count.
                    _updating = false;
                    _hasShownPlusCoins = false;
                    _hasStarted = false;
                    Invoke("RestoreParticleSystem", 3.0f);
                }
            }

            _frame = _frame + 1;
        }
        else
        {
            // Reward flight: state 1 waits, state 2 flies, state 3 pops. Counting is paused until
            // the flight ends, then it climbs from the reduced balance.
            if (_getState == 1)
            { // wait
                _getTimer -= Time.deltaTime;
                if (_getTimer <= 0) {
                    _getTimer = _getRunTime;
                    _getState = 2;
                }
            } else if (_getState == 2) // run
            {
                _getTimer -= Time.deltaTime;
                if (_getTimer <= 0) { // complete
                    _getState = 3;
                    _runningGetAnimation = false;
                    _getTimer = 0; // pop animations
                    _itemStartScale = itemImage.transform.localScale.x;
                    itemToGet.SetActive(false);
                }
                // The target is read every frame, so the icon follows the counter if it moves.
                Vector2 targetPosition = GetComponent<RectTransform>().position;
                float lerp = 1f - (_getTimer / _getRunTime);
                // Cosine ease in and out: progress 0.25 becomes about 0.146, and 0.5 stays 0.5.
                lerp = 0.5f - Mathf.Cos(lerp * Mathf.PI) * 0.5f;
                itemToGet.GetComponent<RectTransform>().position = new Vector2(Mathf.Lerp(_getItemStartPosition.x, targetPosition.x, lerp), 
                    Mathf.Lerp(_getItemStartPosition.y, targetPosition.y, lerp));
            }
        }

        // Checked outside the branch above because _runningGetAnimation is already false when the
        // pop runs.
        if (_getState == 3)
        { // pop the item and set state back to idle

            _getTimer += Time.deltaTime;
            if (_getTimer >= _itemPopAnimationTime)
            {
                _getTimer = _itemPopAnimationTime;
                _getState = 0;
            }
            // Scale grows from 1 to 1.5 at half the pop time (0.15 s) and back to 1 at 0.3 s. The
            // timer is clamped so the icon ends at its start scale.
            float f = 1 +  Mathf.PingPong(_getTimer, _itemPopAnimationTime * 0.5f) / (_itemPopAnimationTime * 0.5f) * 0.5f;
            itemImage.transform.GetComponent<RectTransform>().localScale = new Vector3(f*_itemStartScale, f * _itemStartScale, 1);
        }
    }

    private Vector2 _getItemStartPosition;
    private float _itemPopAnimationTime = 0.3f;
    private float _itemStartScale = 1;

    /// <summary>
    /// Widens the bar 10 units per digit past three and moves the IAP button left by the same
    /// amount. With baseWidth 50, 1234 coins gives width 60 and button x -63.
    /// </summary>
    void ReScaleCoinBar() {
        if (IAPButton == null || bg == null) return;

        float xscale = -baseWidth - 3;
        Vector3 newPosition = Vector3.zero;

        Vector2 size = new Vector2(60, 15);
        int coins = SingletonBase<GameManager>.Instance.PlayerData.coins;
        if (coins < 1000)
        {// normal coin bar
            size.x = baseWidth; // widen the bar length according to the number of digits.
            newPosition.x = xscale;
        }
        else if (coins >= 1000 && coins < 10000)
        {// 1k plus
            size.x = baseWidth + 10; // widen the bar length according to the number of digits.
            newPosition.x = xscale-10;
        }
        else if (coins >= 10000 && coins < 100000)
        {// 10k plus
            size.x = baseWidth + 20; // widen the bar length according to the number of digits.
            newPosition.x = xscale-20;
        }
        else if (coins >= 100000 && coins < 1000000)
        {// 100k plus
            size.x = baseWidth + 30; // widen the bar length according to the number of digits.
            newPosition.x = xscale - 30;
        }
        else if (coins >= 1000000 )
        {// 1M plus
            size.x = baseWidth + 40; // widen the bar length according to the number of digits.
            newPosition.x = xscale - 40;
        }

        bg.sizeDelta = size;
        IAPButton.localPosition = newPosition;
    }

    void StopShaking() {
        coinImage.GetComponent<CoinAnimation>().SetShaking(false);
    }

    void RestoreParticleSystem() {
        if (_flyingCoins)
        {
            _particleAttraction.RestoreDefaultPosition();
        }
    }

    /// <summary>
    /// Used in Invoke.
    /// </summary>
    void StartUpdating() {
        _updating = true;
    }

    /// <summary>
    /// The balance must already include getAmount. The label starts at balance minus getAmount, so
    /// the count up happens after the icon lands. _overrideAmount keeps Start from resetting the
    /// label.
    /// </summary>
    public void runGetAnimation(Vector2 startPosition) {
        _runningGetAnimation = true;
        _getRunTime = 0.5f;
        _getWaitTime = 1.2f;
        _getTimer = _getWaitTime;
        _getState = 1;
        itemToGet.GetComponent<RectTransform>().position = startPosition;
        _getItemStartPosition = itemToGet.GetComponent<RectTransform>().position;
        itemToGet.SetActive(true);
        if (_text == null) {
            _text = GetComponent<Text>();
        }

        if (currency == Utils.Currency.Coins)
        {
            _text.text = (SingletonBase<GameManager>.Instance.PlayerData.coins - getAmount).ToString();
        }

        _overrideAmount = true;
    }
}
