/*
 * Animates a UI Text counter showing the player's coins, or tickets when useTickets is set, toward
 * the count stored in GameManager's PlayerData. PlayCoins sets the shown value back by the gained
 * amount and plays a particle burst sized from that gain. After 0.7 seconds, StartUpdating
 * switches to counting, shakes the coin image and shows the gain text. Update then steps the shown
 * value toward the stored count each frame, or snaps to it at once while idle. ReScaleCoinBar
 * widens the background and shifts the purchase button by the stored count's digit count.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinCounterAnimation : MonoBehaviour
{
    /// <summary>
    /// NotStarted snaps the text to the stored value, ParticlesStarted leaves it frozen while the
    /// coins fly, and CounterStarted steps it toward the stored value.
    /// </summary>
    enum CounterState { NotStarted, ParticlesStarted, CounterStarted }
    Text _text;
    public Text plusCoinsText;


    int _frame = 0;
    int _currencyValue = 0;
    CounterState _state = CounterState.NotStarted;
    bool _updating = false;

    bool _overrideAmount = false;

    bool _isRunning = true;

    bool _hasStarted = false;
    /// <summary>
    /// -1 means no value has been shown yet, and PlayCoins then seeds it from the stored count.
    /// </summary>
    int _currentValue = -1;
    public float baseWidth = 30f;
    public Transform _flyingCoins;
    ParticleSystem _particles;
    ParticleAttraction _particleAttraction;

    public float coinAmountMultiplier = 1.25f;
    public float coinLargeAmountLimiter = 5f;

    public Transform coinImage;

    public bool useTickets = false;

    public RectTransform bg;

    public Transform IAPButton;

	void Awake () {
	}
    void Start()
    {
        // Particle components are looked up only when a flying-coins object is assigned, and
        // StartCoins checks the same field before using them.
        if (_flyingCoins != null)
        {
            _particles = _flyingCoins.GetComponent<ParticleSystem>();
            _particleAttraction = _flyingCoins.GetComponent<ParticleAttraction>();
        }

        _text = GetComponent<Text>();
        ReScaleCoinBar();
        if (_state == CounterState.NotStarted)
        {
            _currencyValue = GameManager.Instance.PlayerData.coins;
            if (useTickets)
                _currentValue = GameManager.Instance.PlayerData.tickets;
        }
        UpdateText();
    }
    void UpdateText()
    {
        if (_text != null)
        {
            _text.text = _currentValue.ToString();
        }
    }


    int _amount;
    int _amountFromplayCall;
    public void PlayCoins(int amount = 0, bool showCoins = true)
    {
        if (_currentValue == -1)
        {
            _currentValue = GameManager.Instance.PlayerData.coins;
            if (useTickets)
                _currentValue = GameManager.Instance.PlayerData.tickets;

        }
        // With an explicit amount, the shown value starts that far below the stored one: 150
        // stored coins and amount 50 show 100. With zero, the gain is whatever separates the
        // stored and shown values.
        if (amount != 0)
        {
            _currentValue = GameManager.Instance.PlayerData.coins - amount;
            if (useTickets)
                _currentValue = GameManager.Instance.PlayerData.tickets - amount;
        }
        else
        {
            amount = GameManager.Instance.PlayerData.coins - _currentValue;
            if (useTickets)
                amount = GameManager.Instance.PlayerData.tickets - _currentValue;
        }
        ReScaleCoinBar();
        UpdateText();

        // Only a positive gain with showCoins set plays particles and delays counting by 0.7
        // seconds; otherwise counting starts on the next frame.
        if ((amount > 0) && showCoins)
        {
            plusCoinsText.GetComponent<ShowCoinUpdate>().Reset();
            _amount = amount;
            _amountFromplayCall = _amount;
            this.Invoke("StartUpdating", 0.7f);
            _state = CounterState.ParticlesStarted;
            StartCoins(amount);
        }

        else
        {
            _state = CounterState.CounterStarted;
        }
    }

    #region UNITY_EXTENSIONS
    void Update()
    {
        // The target is re-read every frame, so changes made during the animation move it.
        _currencyValue = GameManager.Instance.PlayerData.coins;
        if (useTickets)
            _currencyValue = GameManager.Instance.PlayerData.tickets;

        if (_state == CounterState.CounterStarted)
        {
            //Check distance between both numbers
            int distance = Mathf.Abs(_currentValue - _currencyValue);
            //Calculate how much to increase per frame/step
            int stepsInAnimation = 26;
            // This aims for roughly 26 frames per animation: a gap of 260 steps by 10, while gaps
            // under 26 step by 1, and the step never exceeds the remaining gap.
            int increase = Mathf.Max(distance / stepsInAnimation, 1);
            //Don't count up or down past target
            if (_currencyValue > _currentValue)
            {
                _currentValue = _currentValue + increase;
            }
            else if (_currencyValue < _currentValue)
            {
                _currentValue = _currentValue - increase;
            }
            else
            {
                // Reaching the target returns the counter to the idle state.
                _state = CounterState.NotStarted;
            }
            UpdateText();
        }
        else if (_state == CounterState.NotStarted)
        {
            if (_currentValue != _currencyValue)
            {
                _currentValue = _currencyValue;
                ReScaleCoinBar();
                UpdateText();

            }
        }
    }
    #endregion

    /// <summary>
    /// Width grows by 10 and the button moves 10 further left for each digit beyond three, up to
    /// seven digits. With baseWidth 30 and 12,345 coins, the width is 50 and the button x is -33 -
    /// 20 = -53. Sizing uses the stored count, not the shown one.
    /// </summary>
    private void ReScaleCoinBar()
    {
        if (IAPButton == null || bg == null)
            return;

        float margin = -baseWidth - 3f;

        Vector3 btnPos = Vector3.zero;
        Vector2 bgsize = new Vector2(20, 15);
        //count digits

        int digits = GameManager.Instance.PlayerData.coins;
        if (useTickets)
            digits = GameManager.Instance.PlayerData.tickets;

        if (digits < 1000)
        {
            bgsize.x = baseWidth;
            btnPos.x = margin;
        }
        else if (digits < 10000)
        {
            bgsize.x = baseWidth + 10;
            btnPos.x = margin -10f;
        }
        else if (digits < 100000)
        {
            bgsize.x = baseWidth + 20;
            btnPos.x = margin - 20f;
        }
        else if (digits < 1000000)
        {
            bgsize.x = baseWidth + 30;
            btnPos.x = margin - 30f;
        }
        else
        {
            bgsize.x = baseWidth + 40;
            btnPos.x = margin - 40f;
        }

        bg.sizeDelta = bgsize;
        IAPButton.localPosition = btnPos;


    }

	void StopShaking(){
		coinImage.GetComponent<CoinAnimation> ().SetShaking (false);
	}
    /// <summary>
    /// Called by name through Invoke after the particle delay. It starts the count, shakes the coin
    /// image and shows the gain, then clears both stored amounts.
    /// </summary>
    void StartUpdating()
    {
        _state = CounterState.CounterStarted;
        if (_amount != 0)
        {
            if (coinImage != null)
            {
                coinImage.GetComponent<CoinAnimation>().StartShaking();
            }
            if (plusCoinsText && _amountFromplayCall == 0)
            {
                plusCoinsText.GetComponent<ShowCoinUpdate>().Show(_amount);
            }
            _amount = 0;
        }

       
        if (_amountFromplayCall != 0)
        {
            if (plusCoinsText.gameObject.activeInHierarchy)
            {
                plusCoinsText.GetComponent<ShowCoinUpdate>().Show(_amountFromplayCall);
            }
        }


        _amountFromplayCall = 0;
        // Channels are written as 0–255 values divided down to Unity's 0–1 color range.
        plusCoinsText.color = new Color(255.0f / 255.0f, 242.0f / 255.0f, 183.0f / 255.0f);
    }
    void StartCoins(int amount)
    {
        if (_flyingCoins != null)
        {
            // The particle cap scales with the gain and truncates: 40 coins at multiplier 1.25
            // give 50.
            int adjustedAmount = (int)(amount * coinAmountMultiplier);
            var _emission = _particles.emission;
            // MinMaxCurve is a struct, so the edited copy must be assigned back to the emission
            // module.
            ParticleSystem.MinMaxCurve rate = _emission.rate;
            rate.constantMax = adjustedAmount;
            _emission.rate = rate;
            _particles.Play();
        }
    }
}
