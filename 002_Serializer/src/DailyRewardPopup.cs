/*
 * Runs the daily reward popup. It shows a strip of five day slots, pays the current day's reward
 * and then counts down to the next one. A caller calls Init with the day number and the next
 * reward time, then enables the object. OnEnable schedules GiveReward, which pays coins or a
 * random locked item and leads to RewardAnimationFinished; OnDisable resets the panels and
 * requires a new Init. _state is 0 before a reward, 1 while it is being given and 2 once its
 * animation has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class DailyRewardPopup : PopupBase
{
    public GameObject closeButton;
    public GameObject[] spinLights;
    public ParticleSystem[] sparkles;
    public GameObject timeUntilRewardObj;
    public GameObject spinButton;
    public GameObject exclamationBubble;
    public GameObject firstSetOfDaysPanel;
    public GameObject nextSetOfDaysPanel;
    public GameObject nextSetOfDaysAnimatedPanel;
    public GameObject flyingCoinsParticleSystemObj;
    public Sprite bgPastDay;
    public Sprite bgCurrentDay;
    public Sprite bgFutureDay;
    public Sprite underGlowCurrentDay;

    private GameObject _activeSetOfDays;
    private Text _timeUntilRewardLabel;
    private int _state;
    private int _day;
    /// <summary>
    /// Zero-based slot of the current day within its set of five, from 0 to 4.
    /// </summary>
    private int _dayIndex;
    private System.DateTime _nextRewardTime;
    /// <summary>
    /// Set by Init and cleared by OnDisable. While it is false, OnEnable and OnDisable return at
    /// once.
    /// </summary>
    private bool _initialized;
    private int _clicksOnImageAreacount;
    private bool _showingBubble;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        _timeUntilRewardLabel = timeUntilRewardObj.transform.Find("Label").GetComponent<Text>();
    }

    protected override void OnEnable()
    {
        // Enabling the object before Init does nothing, base.OnEnable included, so the reward is
        // only scheduled once the slots are prepared.
        if (!_initialized)
        {
            return;
        }

        base.OnEnable();

        flyingCoinsParticleSystemObj.SetActive(false);
        closeButton.SetActive(true);
        // Invoke looks the method up by its string name, so renaming GiveReward would silently
        // stop the reward.
        Invoke("GiveReward", 0.65f);
    }

    protected override void OnDisable()
    {
        if (!_initialized)
        {
            return;
        }

        base.OnDisable();
        // Stops the countdown coroutine and the bubble coroutine.
        StopAllCoroutines();

        // Resets each panel's anchored x to 0, 0 and 455 and keeps its y, so a slide played
        // earlier does not carry over to the next opening.
        var r1 = firstSetOfDaysPanel.GetComponent<RectTransform>().anchoredPosition;
        firstSetOfDaysPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, r1.y);
        var r2 = nextSetOfDaysPanel.GetComponent<RectTransform>().anchoredPosition;
        nextSetOfDaysPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, r2.y);
        var r3 = nextSetOfDaysAnimatedPanel.GetComponent<RectTransform>().anchoredPosition;
        nextSetOfDaysAnimatedPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(455, r3.y);

        _initialized = false;
    }

    public void Init(int day, System.DateTime nextRewardTime)
    {
        // Init is ignored while a reward is being given, so a second call cannot reset the slots
        // in the middle of the animation.
        if (_state == 1)
        {
            return;
        }

        _day = day;
        _nextRewardTime = nextRewardTime;

        // Hides everything that GiveReward and RewardAnimationFinished reveal later.
        closeButton.SetActive(false);
        timeUntilRewardObj.SetActive(false);
        spinButton.SetActive(false);
        exclamationBubble.SetActive(false);
        HideSpinLights();
        HideSparkles();

        SelectActiveSetOfDays(_day);

        // Days come in sets of five numbered from 1. Day 7 gives setIndex 1, dayIndex 2 and first
        // day 6. A multiple of five is the last day of the earlier set, so day 10 first gives 11
        // and is corrected to 6 below.
        int setIndex = _day / 5;
        int dayIndex = _day % 5;
        int firstDayOfSetIdex = setIndex * 5 + 1;

        if (setIndex > 0 && dayIndex == 0)
        {
            firstDayOfSetIdex -= 5;
        }

        GameObject[] days = GetDaysFromPanel(_activeSetOfDays);

        SetRunningDayLabels(days, firstDayOfSetIdex);
        SetRunningRewardLabels(days, firstDayOfSetIdex);

        // Turns the 1-based position into a slot index, so day 7 gives 1. A multiple of five gives
        // -1, which is mapped below.
        _dayIndex = dayIndex - 1;

        // 5th day is at index 4
        if (_dayIndex == -1)
        {
            _dayIndex = 4;
        }

        // Earlier slots get the past sprite, a check mark and sparkles; the current slot gets the
        // glow and its spin light; later slots get the future sprite. sparkles and spinLights are
        // indexed by slot.
        for (int i = 0; i < days.Length; i++)
        {
            var bgImg = days[i].transform.Find("BaseImage").GetComponent<Image>();
            var glowImg = days[i].transform.Find("Glow").GetComponent<Image>();
            var checkMarkImg = days[i].transform.Find("CheckMark").GetComponent<Image>();

            glowImg.enabled = false;
            checkMarkImg.enabled = false;

            if (i < _dayIndex)
            {
                bgImg.sprite = bgPastDay;
                checkMarkImg.enabled = true;
                sparkles[i].enableEmission = true;
            }
            else if (i == _dayIndex)
            {
                bgImg.sprite = bgCurrentDay;

                glowImg.enabled = true;
                glowImg.sprite = underGlowCurrentDay;
                spinLights[i].SetActive(true);
            }
            else if (i > _dayIndex)
            {
                bgImg.sprite = bgFutureDay;
            }
        }

        // OnEnable only schedules the reward once this flag is set, so Init must come before the
        // object is enabled.
        _initialized = true;
    }

    /// <summary>
    /// Numbers the five slots in a row starting at firstDay. Each slot needs a DayLabel child that
    /// has a Text.
    /// </summary>
    private void SetRunningDayLabels(GameObject[] days, int firstDay)
    {
        for (int i = 0; i < days.Length; i++)
        {
            var dayLabel = days[i].transform.Find("DayLabel").GetComponent<Text>();
            dayLabel.text = (firstDay + i).ToString();
        }
    }

    /// <summary>
    /// Shows each slot's coin amount, or "?" on item days, where GetRewardAmount returns -1.
    /// </summary>
    private void SetRunningRewardLabels(GameObject[] days, int firstDay)
    {
        for (int i = 0; i < days.Length; i++)
        {
            var rewardLabel = days[i].transform.Find("RewardLabel").GetComponent<Text>();

            int rewardAmount = GetRewardAmount(firstDay + i);

            if (rewardAmount == -1)
            {
                rewardLabel.text = "?";
            }
            else
            {
                rewardLabel.text = rewardAmount.ToString();
            }
        }
    }

    /// <summary>
    /// Refreshes the countdown once a second until OnDisable stops it. After the reward time has
    /// passed, the remaining time is clamped to zero. The span is formatted by turning its ticks
    /// into a DateTime, so 1 h 5 min 3 s shows as 01:05:03.
    /// </summary>
    IEnumerator UpdateTimeField()
    {
        while (true)
        {
            System.DateTime timeNow = GameManager.Instance.GetServerOrDeviceTime();

            System.TimeSpan timeUntilReward;
            if (System.DateTime.Compare(_nextRewardTime, timeNow) == -1)  // -1 => first is earlier than second
            {
                timeUntilReward = System.TimeSpan.Zero;
            }
            else
            {
                timeUntilReward = _nextRewardTime - timeNow;
            }

            string textPart = LocalizationManager.Instance.GetString("next_reward_in");
            string timePart = new System.DateTime(timeUntilReward.Ticks).ToString("HH:mm:ss");

            _timeUntilRewardLabel.text = textPart + " " + timePart;

            yield return new WaitForSeconds(1);
        }
    }

    private void GiveReward()
    {
        // Blocks Init until RewardAnimationFinished moves the state on.
        _state = 1;
        GameObject[] days = GetDaysFromPanel(_activeSetOfDays);

        int rewardAmount = GetRewardAmount(_day);

        if (rewardAmount == -1)  // reward is an item instead of coins
        {
            // The item popup gets 3 seconds, and the next set of days and the finish step are both
            // scheduled after the same 3 seconds.
            float popupShowDuration = 3f;
            TryGiveRewardItem(popupShowDuration);
            Invoke("SlideInNextSetOf5Days", popupShowDuration);
            Invoke("RewardAnimationFinished", popupShowDuration);
        }
        else
        {
            // Coins go straight into PlayerData and are reported as income from "daily reward".
            GameManager.Instance.PlayerData.coins += rewardAmount;
            SingletonBase<GameManager>.Instance.GotIncomeFromSource(rewardAmount, "daily reward");

            // put the flying coins system next to correct day icon
            var dayObj = days[_dayIndex];
            flyingCoinsParticleSystemObj.transform.position = dayObj.GetComponent<RectTransform>().position;

            var flyingCoinsParticleSystem = flyingCoinsParticleSystemObj.GetComponent<ParticleSystem>();
            flyingCoinsParticleSystemObj.SetActive(true);
            flyingCoinsParticleSystem.Play();

            // start when particle ends
            Invoke("RewardAnimationFinished", flyingCoinsParticleSystem.duration + 0.5f);
        }
    }

    private void RewardAnimationFinished()
    {
        // Only the first finish call per reward does the work; any call made after the state
        // reaches 2 returns here.
        if (_state == 2)
        {
            return;
        }

        // The timer appears 0.3 s after the finish and the spin button 0.6 s after it.
        Invoke("ShowTimer", 0.3f);
        Invoke("ShowSpinButton", 0.6f);

        GameObject[] days = GetDaysFromPanel(_activeSetOfDays);
        // Marks today's slot as collected.
        var checkMarkImg = days[_dayIndex].transform.Find("CheckMark").GetComponent<Image>();
        checkMarkImg.enabled = true;

        // Unity cannot start a coroutine on an inactive GameObject, so the countdown only starts
        // while the popup is open.
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(UpdateTimeField());
        }

        _state = 2;
    }

    private void ShowTimer()
    {
        timeUntilRewardObj.SetActive(true);
    }

    private void ShowSpinButton()
    {
        spinButton.SetActive(true);
    }

    private void ShowExitButton()
    {
        closeButton.SetActive(true);
    }

    public void OnClickExit()
    {
        // Sets the state back to idle before disabling, and disabling runs OnDisable's cleanup.
        _state = 0;
        this.gameObject.SetActive(false);
    }

    public void OnClickCasino()
    {
        OnClickExit();
        MenuHandlerScript.TransitionToNextScreen(Utils.Menus.Casino);
    }

    public void OnClickImageArea()
    {
        if (_state == 2) // after reward shown
        {
            ++_clicksOnImageAreacount;

            // Every third click after the reward has been shown resets the count and shows the
            // bubble.
            if (_clicksOnImageAreacount > 2)
            {
                _clicksOnImageAreacount = 0;
                StartCoroutine(ShowExclamationBubble());
            }

        }
    }

    /// <summary>
    /// Days 1 to 5 use the first panel and every later day uses the next-days panel. The animated
    /// panel stays hidden until SlideInNextSetOf5Days shows it.
    /// </summary>
    private void SelectActiveSetOfDays(int day)
    {
        firstSetOfDaysPanel.SetActive(false);
        nextSetOfDaysPanel.SetActive(false);
        nextSetOfDaysAnimatedPanel.SetActive(false);

        if (day <= 5)
        {
            _activeSetOfDays = firstSetOfDaysPanel;
        }
        else
        {
            _activeSetOfDays = nextSetOfDaysPanel;
        }

        _activeSetOfDays.SetActive(true);
    }

    private IEnumerator ShowExclamationBubble()
    {
        // While a bubble is showing, further requests are ignored, so it is not restarted part way
        // through.
        if (_showingBubble)
        {
            yield break;
        }

        _showingBubble = true;

        exclamationBubble.SetActive(true);
        Animator bubbleAnimator = exclamationBubble.GetComponent<Animator>();
        bubbleAnimator.SetTrigger("Show");

        // The bubble is hidden through its animator after 3 seconds, and the object itself stays
        // active until the next Init turns it off.
        yield return new WaitForSeconds(3);

        bubbleAnimator.SetTrigger("Hide");
        _showingBubble = false;
    }

    /// <summary>
    /// This is scheduled only on item days, which end a set, so the labels start at the following
    /// day: after day 5 the new panel shows 6 to 10. The animated panel slides in while the current
    /// panel slides out.
    /// </summary>
    private void SlideInNextSetOf5Days()
    {
        GameObject[] days = GetDaysFromPanel(nextSetOfDaysAnimatedPanel);

        SetRunningDayLabels(days, _day + 1);
        SetRunningRewardLabels(days, _day + 1);

        nextSetOfDaysAnimatedPanel.SetActive(true);
        nextSetOfDaysAnimatedPanel.GetComponent<Animator>().SetTrigger("SlideIn");
        _activeSetOfDays.GetComponent<Animator>().SetTrigger("SlideOut");
    }

    /// <summary>
    /// Finds a panel's slots by their child names Day1 to Day5. If a child is missing, Find returns
    /// null and reading .gameObject throws.
    /// </summary>
    private GameObject[] GetDaysFromPanel(GameObject panel)
    {
        GameObject[] days = new GameObject[5];

        Transform t = panel.transform;
        days[0] = t.Find("Day1").gameObject;
        days[1] = t.Find("Day2").gameObject;
        days[2] = t.Find("Day3").gameObject;
        days[3] = t.Find("Day4").gameObject;
        days[4] = t.Find("Day5").gameObject;

        return days;
    }

    /// <summary>
    /// Returns -1 for every multiple of five, which means an item reward. Days 1 to 4 pay 100 to
    /// 250, days 6 to 9 pay 300 to 375, and any other day pays 400. For example, day 7 gives 325,
    /// day 12 gives 400 and day 15 gives -1.
    /// </summary>
    private int GetRewardAmount(int day)
    {
        if (day % 5 == 0)
        {
            return -1;
        }

        switch (day)
        {
            case 1:
                return 100;
            case 2:
                return 150;
            case 3:
                return 200;
            case 4:
                return 250;
            case 6:
                return 300;
            case 7:
                return 325;
            case 8:
                return 350;
            case 9:
                return 375;
            default:
                return 400;
        }
    }

    /// <summary>
    /// Pairs an item type with its id, so that cars, helmets and levels can be drawn from one list.
    /// </summary>
    class RewardItem
    {
        public Utils.ItemType itemType;
        public int id;

        public RewardItem(Utils.ItemType itemType, int id)
        {
            this.itemType = itemType;
            this.id = id;
        }
    }

    private void TryGiveRewardItem(float popupShowDuration)
    {
        // Gathers every car, helmet and level that is still locked and can be unlocked by the slot
        // machine.
        var unlockCars = GameManager.Instance.GetLockedItems(Utils.ItemType.Car, Utils.UnlockedBy.SlotMachine);
        var unlockHelmets = GameManager.Instance.GetLockedItems(Utils.ItemType.Helmet, Utils.UnlockedBy.SlotMachine);
        var unlockLevels = GameManager.Instance.GetLockedItems(Utils.ItemType.Level, Utils.UnlockedBy.SlotMachine);

        // When there is nothing left to unlock, the day pays 500 coins instead and shows the coin
        // shower popup.
        if (unlockCars.Count + unlockHelmets.Count + unlockLevels.Count == 0)
        {
            var popup = MenuHandlerScript.GetPopup(Utils.Popups.TextWithCoinShowerPopup);

            GameManager.Instance.PlayerData.coins += 500;
            SingletonBase<GameManager>.Instance.GotIncomeFromSource(500, "daily reward");

            popup.Init(
                "500",
                LocalizationManager.Instance.GetString("youve_already_unlocked"),
                string.Empty,
                string.Empty,
                string.Empty,
                null,
                default(Vector2),
                null, null,
                2);

            MenuHandlerScript.ShowPopup(popup, true);
        }
        else
        {
            int[] carIDs = new int[unlockCars.Count];
            int[] helmetIDs = new int[unlockHelmets.Count];
            int[] levelIDs = new int[unlockLevels.Count];

            unlockCars.CopyTo(carIDs);
            unlockHelmets.CopyTo(helmetIDs);
            unlockLevels.CopyTo(levelIDs);

            var rewardItems = new List<RewardItem>();

            foreach (var id in carIDs) { rewardItems.Add(new RewardItem(Utils.ItemType.Car, id)); }
            foreach (var id in helmetIDs) { rewardItems.Add(new RewardItem(Utils.ItemType.Helmet, id)); }
            foreach (var id in levelIDs) { rewardItems.Add(new RewardItem(Utils.ItemType.Level, id)); }

            // Random.Range with int arguments excludes the upper bound, so every locked item has
            // the same chance. The list cannot be empty here, because the total count was above
            // zero.
            var randomIndex = Random.Range(0, rewardItems.Count);
            var rewardItem = rewardItems[randomIndex];
            
            // The item is granted before any popup is built, so the player keeps it even when no
            // popup appears.
            GameManager.Instance.AddItemToPlayersCollection(rewardItem.itemType, rewardItem.id, true);

            Sprite thumb = null;
            string prizeName = string.Empty;
            // Cars are shown at double scale and levels at normal scale.
            Vector2 scale = new Vector2(2.0f, 2.0f);

            if (rewardItem.itemType == Utils.ItemType.Car)
            {
                thumb = CasinoMenu.GetThumbSprite(CasinoMenu.Prize.Car, rewardItem.id);
                prizeName = CasinoMenu.GetPrizeName(CasinoMenu.Prize.Car, rewardItem.id);
            }
            else if (rewardItem.itemType == Utils.ItemType.Level)
            {
                thumb = CasinoMenu.GetThumbSprite(CasinoMenu.Prize.Level, rewardItem.id);
                prizeName = CasinoMenu.GetPrizeName(CasinoMenu.Prize.Level, rewardItem.id);
                scale = new Vector2(1.0f, 1.0f);
            }
        
            // Only cars and levels set a thumbnail, so other item types show no win popup.
            if (thumb != null)
            {
                var popup = MenuHandlerScript.GetPopup(Utils.Popups.WinPopup);

                popup.Init(
                    LocalizationManager.Instance.GetString("you_got"), 
                    LocalizationManager.Instance.GetString(prizeName),
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    thumb,
                    scale,
                    null, null,
                    popupShowDuration);

                MenuHandlerScript.ShowPopup(popup, true);
            }
        }
    }

    private void HideSpinLights()
    {
        // Turns off every spin light; Init then relights only the current day's light.
        for (int i = 0; i < spinLights.Length; i++)
        {
            spinLights[i].SetActive(false);
        }
    }

    private void HideSparkles()
    {
        // Stops emission on every sparkle; Init turns it back on for past days only.
        for (int i = 0; i < sparkles.Length; i++)
        {
            sparkles[i].enableEmission = false;
        }
    }
}
