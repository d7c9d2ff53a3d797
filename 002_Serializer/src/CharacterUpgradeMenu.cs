/*
 * Drives a menu screen where the player spends per-character upgrade points on three stats: mass,
 * acceleration and handling. Each stat is stored in a PlayerData dictionary keyed by
 * activeCharacter - 1 and capped by the matching max level in StaticDataObjects.Cars. Entering the
 * menu runs first-time-flow steps, loads and clamps the active character's levels in
 * InitCharacterData, and draws bars and mid-level preview markers in SetBarValues. Update watches
 * GameManager.activeCharacter every frame and, when it changes, reloads data, redraws bars and
 * closes the preview popup. Each plus button goes through IncreaseStat, which spends a point,
 * redraws and starts or extends a delayed save; reaching half the max level unlocks upgraded skins
 * for that stat.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;
using Utils;
using System.Collections.Generic;

public class CharacterUpgradeMenu : MenuScreenBase {
    /// <summary>
    /// Root object of the preview popup; WillEnterMenu hides it on each entry.
    /// </summary>
    public GameObject popUp;
    public Text massLevel;
    public Text accelerationLevel;
    public Text handlingLevel;
    public Text points;
    public Text titleText;
    public Image massBarStart;
    public Image massBar;
    public Image massBgBar;
    /// <summary>
    /// Mid-level marker for mass. SetBarValues moves it along the bar, swaps its sprite and rewires
    /// its button, and its ButtonImage child holds the PulseWhite used for flashing.
    /// </summary>
    public RectTransform massUpgradePoint;
    public Image velocityBarStart;
    public Image velocityBar;
    public Image velocityBgBar;
    public RectTransform velocityUpgradePoint;
    public Image handlingBarStart;
    public Image handlingBar;
    public Image handlingBgBar;
    public RectTransform handlingUpgradePoint;
    /// <summary>
    /// Object whose ShowHideUpgrade component is shown each time the menu is entered.
    /// </summary>
    public GameObject CharacterData;
    public Button plusMassButton;
    public Button plusAccelerationButton;
    public Button plusHandlingButton;
    /// <summary>
    /// Popup controller. Its Initialize reports whether a preview is displayed, and
    /// CloseUpgradePopup hides it.
    /// </summary>
    public UpgradePopup UpgradePopupScript;
    /// <summary>
    /// Cached levels of the active character. InitCharacterData reads them from PlayerData, Update
    /// uses them to enable the plus buttons, and the click handlers advance them together with the
    /// stored dictionaries.
    /// </summary>
    private int _mass = 0;
    private int _acceleration = 0;
    private int _handling = 0;
    private bool popUpActive = false;
    /// <summary>
    /// Last activeCharacter that Update has drawn. Starting at 0 means the first Update with any
    /// nonzero activeCharacter triggers a full refresh.
    /// </summary>
    private int selectedCharacterId = 0;
    /// <summary>
    /// saveInProgress is true while SaveAfter runs, and SaveAfterThis is its remaining delay in
    /// seconds. WillExitMenu uses both to save at once and end the coroutine without a second save.
    /// </summary>
    bool saveInProgress = false;
    float SaveAfterThis = -1;
    /// <summary>
    /// objectId of the portrait that DidEnterMenu scrolls the list to on entry.
    /// </summary>
    int startingCharacterId = 5;
    public GameObject scrollViewPortrait;

    /// <summary>
    /// Overwritten from EnterDir and ExitDir every frame in Update.
    /// </summary>
    public int _exit;
    public int _enter;

    /// <summary>
    /// True while the three marker flashes are queued or pulsing, so DidEnterMenu does not queue a
    /// second set and WillExitMenu knows to stop them.
    /// </summary>
    bool flashing = false;

    public override void Show() {
        base.Show();
        // Calls Refresh on the portrait scroll view after the base class has shown the screen.
        scrollViewPortrait.GetComponent<ScrollViewBehavior>().Refresh();
    }

    protected override void OnEnable() {
        base.OnEnable();
        // Turns the portrait scroll view on and re-enables its touch and input control each time
        // this component is enabled.
        scrollViewPortrait.SetActive(true);
        var portraitScrollView = scrollViewPortrait.GetComponent<ScrollViewBehavior>();
        portraitScrollView.touchEnabled = true;
        portraitScrollView.inputControlEnabled = true;
    }

    public override void WillEnterMenu() {
        // The background is set from GameManager's lastActiveSports and lastActiveEvent before the
        // base entry logic runs; then the three markers are made visible and the popup is hidden.
        MenuBackgroundScript.Instance.SetBackground(SingletonBase<GameManager>.Instance.lastActiveSports, SingletonBase<GameManager>.Instance.lastActiveEvent);
        base.WillEnterMenu();
        handlingUpgradePoint.gameObject.SetActive(true);
        massUpgradePoint.gameObject.SetActive(true);
        velocityUpgradePoint.gameObject.SetActive(true);

        popUp.SetActive(false);
        popUpActive = false;

        // First visit: advance the phase, log it, and make sure key 4 holds at least 3 points,
        // with an existing higher count left alone. Key 4 is what activeCharacter 5 maps to under
        // the activeCharacter - 1 scheme, matching startingCharacterId. The game is saved at once
        // so the grant persists.
        if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)GameManager.GamePhase.FirstVisitUI) {
            SingletonBase<GameManager>.Instance.PlayerData.gamePhase++;
            SingletonBase<AnalyticsManager>.Instance.LogFirstTimeFlow(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
            if (!SingletonBase<GameManager>.Instance.PlayerData.characterUpgradePoints.ContainsKey(4)) {
                SingletonBase<GameManager>.Instance.PlayerData.characterUpgradePoints.Add(4, 3);
            } else {
                if (SingletonBase<GameManager>.Instance.PlayerData.characterUpgradePoints[4] < 3) SingletonBase<GameManager>.Instance.PlayerData.characterUpgradePoints[4] = 3;
            }
            SingletonBase<GameManager>.Instance.SaveGame();
            SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();
        }
        // In the spend-points phase the three plus buttons are highlighted. The phase moves on
        // when any of them is tapped, or when Update finds all three disabled.
        if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)GameManager.GamePhase.SpendPoints) {
            SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();
            SingletonBase<FirstTimeFlowHighlighter>.Instance.Highlight(plusMassButton.gameObject, new Vector2(-1, 0), 5);
            SingletonBase<FirstTimeFlowHighlighter>.Instance.Highlight(plusHandlingButton.gameObject, new Vector2(-1, 0), 5);
            SingletonBase<FirstTimeFlowHighlighter>.Instance.Highlight(plusAccelerationButton.gameObject, new Vector2(-1, 0), 5);
        }
    }

    public override void DidEnterMenu() {
        base.DidEnterMenu();
        // Logs the menu entry to analytics before any data is loaded.
        AnalyticsController.Event("Enter Character Upgrade", new string[] { "Menu" }, null);
        LocalizationManager LM = SingletonBase<LocalizationManager>.Instance;

        // Data must be loaded before bars are drawn, since SetBarValues reads the cached _mass,
        // _acceleration and _handling.
        InitCharacterData();
        SetBarValues();

        // Linear search for the portrait whose objectId equals startingCharacterId. If none
        // matches, counter ends equal to ItemCount and that index is passed to GoToItem.
        int counter = 0;
        for (int i = 0; i < scrollViewPortrait.GetComponent<ScrollViewBehavior>().ItemCount; i++) {
            if (scrollViewPortrait.GetComponent<ScrollViewBehavior>().ObjectAtIndex(i, true).GetComponent<CarSelectionScrollViewItem>().objectId == startingCharacterId) {
                break;
            }
            counter++;
        }
        scrollViewPortrait.GetComponent<ScrollViewBehavior>().GoToItem(counter);
        CharacterData.GetComponent<ShowHideUpgrade>().Show();

        // Schedules the three markers to pulse at 1, 1.2 and 1.4 seconds. This happens only when
        // the player has never opened an upgrade preview, no flash is already queued, and the
        // phase is past TapRacePreview. Opening any preview or leaving the menu stops them.
        if (!SingletonBase<GameManager>.Instance.PlayerData.ClickedOnUpgradePreview && !flashing && SingletonBase<GameManager>.Instance.PlayerData.gamePhase > (int)GameManager.GamePhase.TapRacePreview) {
            Invoke("FlashSpeed", 1);
            Invoke("FlashMass", 1.2f);
            Invoke("FlashHandling", 1.4f);
            flashing = true;
        }
    }

    public override void WillExitMenu() {
        base.WillExitMenu();

        // A pending delayed save is done now instead of waiting. Clearing saveInProgress and
        // zeroing SaveAfterThis then lets a still-running SaveAfter leave its loop on its next
        // step and skip its own save.
        if (saveInProgress) {
            SingletonBase<GameManager>.Instance.SaveGame();
        }
        saveInProgress = false;
        SaveAfterThis = 0;

        if (flashing) {
            StopFlash();
            flashing = false;
        }
    }

    private void Update() {
        base.Update();

        _enter = EnterDir;
        _exit = ExitDir;

        // Catches every change of activeCharacter, from the next/previous handlers or elsewhere,
        // and redraws everything for the new character. The open preview is closed because it was
        // built for the previous one.
        if (selectedCharacterId != SingletonBase<GameManager>.Instance.activeCharacter) {
            selectedCharacterId = SingletonBase<GameManager>.Instance.activeCharacter;
            InitCharacterData();
            SetBarValues();
            CloseUpgradePopup();
        }

        // A plus button stays enabled only while its stat is below the car's max. For example,
        // with maxDensityLevel 8, mass level 7 enables it and level 8 disables it.
        if (_mass >= StaticDataObjects.Cars[SingletonBase<GameManager>.Instance.activeCharacter - 1].maxDensityLevel) {
            plusMassButton.interactable = false;
        } else {
            plusMassButton.interactable = true;
        }

        if (_acceleration >= StaticDataObjects.Cars[SingletonBase<GameManager>.Instance.activeCharacter - 1].maxVelocityLevel) {
            plusAccelerationButton.interactable = false;
        } else {
            plusAccelerationButton.interactable = true;
        }

        if (_handling >= StaticDataObjects.Cars[SingletonBase<GameManager>.Instance.activeCharacter - 1].maxHandlingLevel) {
            plusHandlingButton.interactable = false;
        } else {
            plusHandlingButton.interactable = true;
        }

        // If the player is still in the spend-points phase but every stat is already at its max,
        // no enabled button is left to move the phase on, so it is advanced here instead.
        if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)GameManager.GamePhase.SpendPoints
            && !plusHandlingButton.interactable
            && !plusAccelerationButton.interactable
            && !plusMassButton.interactable) {
            SingletonBase<GameManager>.Instance.PlayerData.gamePhase++;
            SingletonBase<AnalyticsManager>.Instance.LogFirstTimeFlow(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
            SingletonBase<GameManager>.Instance.SaveGame();
            SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();
        }
    }

    /// <summary>
    /// Loads the active character's three levels into the cached fields, clamps them to the car's
    /// maxima, and writes the level and point labels. Bars are not redrawn here; callers call
    /// SetBarValues or rely on Update noticing the change.
    /// </summary>
    void InitCharacterData() {
        var gman = SingletonBase<GameManager>.Instance;

        //controlje postojanost stat
        InitializeStat(gman.PlayerData.massLevels);
        InitializeStat(gman.PlayerData.accelerationLevels);
        InitializeStat(gman.PlayerData.handlingLevels);

        //pročitaš
        gman.PlayerData.massLevels.TryGetValue(gman.activeCharacter - 1, out _mass);
        // TryGetValue finds each key here because InitializeStat has just added any absent key
        // with level 0.
        gman.PlayerData.accelerationLevels.TryGetValue(gman.activeCharacter - 1, out _acceleration);
        gman.PlayerData.handlingLevels.TryGetValue(gman.activeCharacter - 1, out _handling);

        // A stored level above the car's max, such as 9 with maxDensityLevel 8, is cut down to 8
        // in both the field and PlayerData. One save then covers all three stats.
        bool shouldSave = false;
        if (_mass > StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel) {
            _mass = StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel;
            SingletonBase<GameManager>.Instance.PlayerData.massLevels[gman.activeCharacter - 1] = _mass;
            shouldSave = true;
        }
        if (_acceleration > StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel) {
            _acceleration = StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel;
            SingletonBase<GameManager>.Instance.PlayerData.accelerationLevels[gman.activeCharacter - 1] = _acceleration;
            shouldSave = true;
        }
        if (_handling > StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel) {
            _handling = StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel;
            SingletonBase<GameManager>.Instance.PlayerData.handlingLevels[gman.activeCharacter - 1] = _handling;
            shouldSave = true;
        }
        if (shouldSave) {
            SingletonBase<GameManager>.Instance.SaveGame();
        }

        massLevel.text = _mass + "/" + StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel;
        accelerationLevel.text = _acceleration + "/" + StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel;
        handlingLevel.text = _handling + "/" + StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel;
        // Points are read with the indexer. InitializeStat adds default entries only for the three
        // level dictionaries, not for characterUpgradePoints.
        points.text = "" + gman.PlayerData.characterUpgradePoints[gman.activeCharacter - 1];
    }

    /// <summary>
    /// Sizes each stat bar and places its preview marker from the car's stat curve, then rewires
    /// the marker buttons. The same steps repeat for mass (density values), velocity and handling
    /// (air torque values).
    /// </summary>
    void SetBarValues() {
        GameManager gman = SingletonBase<GameManager>.Instance;

        // Width units per level. A background bar is 1.6 * max level wide, so cars with more
        // levels get longer bars.
        float scaleNormaliseValue = 1.6f;

        RectTransform massBarRect = massBar.GetComponent<RectTransform>();
        float massActualValue = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentDensityValue(_mass);
        float massMinActual = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentDensityValue(1);
        float massMaxActual = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentDensityValue(StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel);
        // The fill fraction is the stat value's position between level 1 and the max level, not a
        // level count. Example: if level 1 gives 10, level 8 gives 30 and the current level gives
        // 20, the fraction is (20 - 10) / (30 - 10) = 0.5. With max 8 the fill is then 0.5 * 1.6 *
        // 8 = 6.4 wide against a 12.8 background.
        float massActualPercent = (massActualValue - massMinActual) / (massMaxActual - massMinActual);
        // The marker stands for level (int)(max * 0.5), e.g. level 4 for max 8, and its position
        // uses the same fraction formula.
        float massUpgradePointActualValue = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentDensityValue((int)(StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel * 0.5f));
        float massUpgradePointActualValuePercent = (massUpgradePointActualValue - massMinActual) / (massMaxActual - massMinActual);
        massBarRect.sizeDelta = new Vector2(massActualPercent * scaleNormaliseValue * StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel, massBarRect.sizeDelta.y);

        RectTransform massBgBarRect = massBgBar.GetComponent<RectTransform>();
        massBgBarRect.sizeDelta = new Vector2(scaleNormaliseValue * StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel, massBgBarRect.sizeDelta.y);
        // The marker sits 10 units from the bar's start, plus its fraction times the full bar
        // width.
        massUpgradePoint.anchoredPosition = new Vector2(10 + scaleNormaliseValue * massUpgradePointActualValuePercent * StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel,
            massUpgradePoint.anchoredPosition.y);

        // The check-mark sprite appears once the level reaches half the max as a float. The click
        // handlers use the same test to unlock the upgraded skin; with max 8 that means level 4 or
        // more.
        if (_mass >= StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel * 0.5f) {
            massUpgradePoint.Find("ButtonImage").GetComponent<Image>().sprite = SingletonBase<AssetManager>.Instance.GetSprite("upgrade_preview_button_check_mark");
        } else {
            massUpgradePoint.Find("ButtonImage").GetComponent<Image>().sprite = SingletonBase<AssetManager>.Instance.GetSprite("upgrade_preview_button");
        }


        // Listeners are cleared first because SetBarValues runs on every upgrade and character
        // change. Without this, each call would add another handler and one tap would run several.
        massUpgradePoint.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        massUpgradePoint.GetComponentInChildren<Button>().onClick.AddListener(() => {
            // The lambda reads activeCharacter when tapped, not when wired. It previews the Car
            // skin group, which the mass upgrade unlocks.
            var massUpgradePotentialSkinset = SingletonBase<GameManager>.Instance.GetThumbnail(gman.activeCharacter, true, -1, new List<SkinGroups>() { SkinGroups.Car }, true);

            // When Initialize reports the popup is shown, the tapped marker is tinted grey
            // (200/255) and the other two are reset to white, keeping each image's alpha. The
            // first preview ever opened sets ClickedOnUpgradePreview and stops the flashing.
            // Otherwise the thumbnail just created is destroyed and the popup is closed with all
            // markers reset.
            var showPopup = UpgradePopupScript.Initialize(massUpgradePoint.gameObject, massUpgradePotentialSkinset, "mass");
            if (showPopup) {
                foreach (Image i in massUpgradePoint.GetComponentsInChildren<Image>()) {
                    i.color = new Color(200 / 255f, 200 / 255f, 200 / 255f, i.color.a);
                }
                foreach (Image i in handlingUpgradePoint.GetComponentsInChildren<Image>()) {
                    i.color = new Color(1, 1, 1, i.color.a);
                }
                foreach (Image i in velocityUpgradePoint.GetComponentsInChildren<Image>()) {
                    i.color = new Color(1, 1, 1, i.color.a);
                }
                if (!SingletonBase<GameManager>.Instance.PlayerData.ClickedOnUpgradePreview) {
                    SingletonBase<GameManager>.Instance.PlayerData.ClickedOnUpgradePreview = true;
                    StopFlash();
                    flashing = false;
                }
            } else {
                Destroy(massUpgradePotentialSkinset);
                CloseUpgradePopup();
            }
        });

        // Same steps for velocity, using GetCurrentVelocityValue and maxVelocityLevel.
        RectTransform velocityBarRect = velocityBar.GetComponent<RectTransform>();
        float velocityActualValue = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentVelocityValue(_acceleration);
        float velocityMinActual = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentVelocityValue(1);
        float velocityMaxActual = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentVelocityValue(StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel);
        float velocityActualPercent = (velocityActualValue - velocityMinActual) / (velocityMaxActual - velocityMinActual);
        float velocityUpgradePointActualValue = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentVelocityValue((int)(StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel * 0.5f));
        float velocityUpgradePointPercentValue = (velocityUpgradePointActualValue - velocityMinActual) / (velocityMaxActual - velocityMinActual);
        velocityBarRect.sizeDelta = new Vector2(velocityActualPercent * scaleNormaliseValue * StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel, velocityBarRect.sizeDelta.y);


        RectTransform velocityBgBarRect = velocityBgBar.GetComponent<RectTransform>();
        velocityBgBarRect.sizeDelta = new Vector2(scaleNormaliseValue * StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel, velocityBgBarRect.sizeDelta.y);


        if (_acceleration >= StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel * 0.5f) {
            velocityUpgradePoint.Find("ButtonImage").GetComponent<Image>().sprite = SingletonBase<AssetManager>.Instance.GetSprite("upgrade_preview_button_check_mark");
        } else {
            velocityUpgradePoint.Find("ButtonImage").GetComponent<Image>().sprite = SingletonBase<AssetManager>.Instance.GetSprite("upgrade_preview_button");
        }

        velocityUpgradePoint.anchoredPosition = new Vector2(10 + scaleNormaliseValue * velocityUpgradePointPercentValue * StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel,
            velocityUpgradePoint.anchoredPosition.y);

        velocityUpgradePoint.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        velocityUpgradePoint.GetComponentInChildren<Button>().onClick.AddListener(() => {

            // Previews the Helmet group, which the acceleration upgrade unlocks, under the key
            // "speed".
            var velocityUpgradePotentialSkinset = SingletonBase<GameManager>.Instance.GetThumbnail(gman.activeCharacter, true, -1, new List<SkinGroups>() { SkinGroups.Helmet }, true);

            var showPopup = UpgradePopupScript.Initialize(velocityUpgradePoint.gameObject, velocityUpgradePotentialSkinset, "speed");
            if (showPopup) {
                foreach (Image i in velocityUpgradePoint.GetComponentsInChildren<Image>()) {
                    i.color = new Color(200 / 255f, 200 / 255f, 200 / 255f, i.color.a);
                }
                foreach (Image i in handlingUpgradePoint.GetComponentsInChildren<Image>()) {
                    i.color = new Color(1, 1, 1, i.color.a);
                }
                foreach (Image i in massUpgradePoint.GetComponentsInChildren<Image>()) {
                    i.color = new Color(1, 1, 1, i.color.a);
                }
                if (!SingletonBase<GameManager>.Instance.PlayerData.ClickedOnUpgradePreview) {
                    SingletonBase<GameManager>.Instance.PlayerData.ClickedOnUpgradePreview = true;
                    StopFlash();
                    flashing = false;
                }
            } else {
                Destroy(velocityUpgradePotentialSkinset);
                CloseUpgradePopup();
            }
        });

        // Same steps for handling, using GetCurrentAirTorqueValue and maxHandlingLevel.
        RectTransform handlingBarRect = handlingBar.GetComponent<RectTransform>();
        float handlingActualValue = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentAirTorqueValue(_handling);
        float handlingMinActual = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentAirTorqueValue(1);
        float handlingMaxActual = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentAirTorqueValue(StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel);
        float handlingActualPercent = (handlingActualValue - handlingMinActual) / (handlingMaxActual - handlingMinActual);
        float handlingUpgradePointActualValue = StaticDataObjects.Cars[gman.activeCharacter - 1].GetCurrentAirTorqueValue((int)(StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel * 0.5f));
        float handlingUpgradePointPercentValue = (handlingUpgradePointActualValue - handlingMinActual) / (handlingMaxActual - handlingMinActual);
        handlingBarRect.sizeDelta = new Vector2(handlingActualPercent * scaleNormaliseValue * StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel, handlingBarRect.sizeDelta.y);

        RectTransform handlingBgBarRect = handlingBgBar.GetComponent<RectTransform>();
        handlingBgBarRect.sizeDelta = new Vector2(scaleNormaliseValue * StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel, handlingBgBarRect.sizeDelta.y);

        if (_handling >= StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel * 0.5f) {
            handlingUpgradePoint.Find("ButtonImage").GetComponent<Image>().sprite = SingletonBase<AssetManager>.Instance.GetSprite("upgrade_preview_button_check_mark");
        } else {
            handlingUpgradePoint.Find("ButtonImage").GetComponent<Image>().sprite = SingletonBase<AssetManager>.Instance.GetSprite("upgrade_preview_button");
        }

        handlingUpgradePoint.anchoredPosition = new Vector2(10 + scaleNormaliseValue * handlingUpgradePointPercentValue * StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel,
            handlingUpgradePoint.anchoredPosition.y);


        handlingUpgradePoint.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        handlingUpgradePoint.GetComponentInChildren<Button>().onClick.AddListener(() => {
            // Previews the Effects group, which the handling upgrade unlocks.
            var handlingUpgradePotentialSkinset = SingletonBase<GameManager>.Instance.GetThumbnail(gman.activeCharacter, true, -1, new List<SkinGroups>() { SkinGroups.Effects }, true);

            var showPopup = UpgradePopupScript.Initialize(handlingUpgradePoint.gameObject, handlingUpgradePotentialSkinset, "handling");
            if (showPopup) {
                foreach (Image i in handlingUpgradePoint.GetComponentsInChildren<Image>()) {
                    i.color = new Color(200 / 255f, 200 / 255f, 200 / 255f, i.color.a);
                }
                foreach (Image i in velocityUpgradePoint.GetComponentsInChildren<Image>()) {
                    i.color = new Color(1, 1, 1, i.color.a);
                }
                foreach (Image i in massUpgradePoint.GetComponentsInChildren<Image>()) {
                    i.color = new Color(1, 1, 1, i.color.a);
                }
                if (!SingletonBase<GameManager>.Instance.PlayerData.ClickedOnUpgradePreview) {
                    SingletonBase<GameManager>.Instance.PlayerData.ClickedOnUpgradePreview = true;
                    StopFlash();
                    flashing = false;
                }
            } else {
                Destroy(handlingUpgradePotentialSkinset);
                CloseUpgradePopup();
            }
        });

        //scale needs to be normalised according to max values (differently in each car, lets say - max is 8 for first car, 5 for second...)
    }

    /// <summary>
    /// Each of these starts a pulse on one marker's ButtonImage. DidEnterMenu calls them by name
    /// through Invoke, so renaming them breaks the scheduled calls with no compile error.
    /// </summary>
    private void FlashHandling() {
        handlingUpgradePoint.Find("ButtonImage").GetComponentInChildren<PulseWhite>().Flash();
    }
    private void FlashSpeed() {
        velocityUpgradePoint.Find("ButtonImage").GetComponentInChildren<PulseWhite>().Flash();
    }
    private void FlashMass() {
        massUpgradePoint.Find("ButtonImage").GetComponentInChildren<PulseWhite>().Flash();
    }

    /// <summary>
    /// Stops the pulse on all three markers' ButtonImage children.
    /// </summary>
    private void StopFlash() {
        handlingUpgradePoint.Find("ButtonImage").GetComponentInChildren<PulseWhite>().Stop();
        velocityUpgradePoint.Find("ButtonImage").GetComponentInChildren<PulseWhite>().Stop();
        massUpgradePoint.Find("ButtonImage").GetComponentInChildren<PulseWhite>().Stop();
    }

    /// <summary>
    /// Adds a level 0 entry for the active character when absent, so later reads and the increment
    /// in IncreaseStat find the key. An existing entry is kept.
    /// </summary>
    void InitializeStat(SerializableDictionary<int, int> dict) {
        var gman = SingletonBase<GameManager>.Instance;
        if (!dict.ContainsKey(gman.activeCharacter - 1)) {
            dict.Add(gman.activeCharacter - 1, 0);
        }
    }

    /// <summary>
    /// Spends one upgrade point on the given stat dictionary and returns true. It returns false
    /// with nothing changed when the active character has no points. label and maxValue only format
    /// the "level/max" text; checking the max is the caller's job.
    /// </summary>
    bool IncreaseStat(Text label, SerializableDictionary<int, int> dict, int maxValue) {
        var gman = SingletonBase<GameManager>.Instance;

        if (gman.PlayerData.characterUpgradePoints[gman.activeCharacter - 1] < 1) {
            // The out-of-upgrades popup appears only once the phase is past OutOfUpgradePopup;
            // before that the tap does nothing. The popup's second button hides it and moves to
            // the IAP shop.
            if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase > (int)GameManager.GamePhase.OutOfUpgradePopup) {
                Popup pop = MenuHandlerScript.GetPopup(Popups.OutOfCoins);
                pop.Init(
                    title: SingletonBase<LocalizationManager>.Instance.GetString("out_of_upgrade"),
                    description: SingletonBase<LocalizationManager>.Instance.GetString("get_more_coins_to_buy_new_content"),
                    btn1Del: delegate { pop.Hide(); },
                    btn2Del: delegate { pop.Hide(); MenuHandlerScript.TransitionToNextScreen(Menus.IAPShop); }
                );

                MenuHandlerScript.ShowPopup(pop);
            }
            return false;
        }

        // Counts the spent point in lifetime statistics and pushes the new total to the
        // achievement.
        SingletonBase<GameManager>.Instance.PlayerData.statistics.upgradePointsUsed++;
        SingletonBase<GameManager>.Instance.SAM.SetAchievementValue(SportsAchievementManager.AchievementType.UseUpgradePoints, SingletonBase<GameManager>.Instance.PlayerData.statistics.upgradePointsUsed);
        InitializeStat(dict);
        // For example, level 3 with 2 points becomes level 4 with 1 point.
        dict[gman.activeCharacter - 1] = dict[gman.activeCharacter - 1] + 1;

        gman.PlayerData.characterUpgradePoints[gman.activeCharacter - 1]--;

        label.text = dict[gman.activeCharacter - 1] + "/" + maxValue;
        points.text = "" + gman.PlayerData.characterUpgradePoints[gman.activeCharacter - 1];
        // Redraws all bars and rewires the marker buttons for the new level.
        SetBarValues();

        // Both branches set a 2 second delay, but only the first starts SaveAfter. Later upgrades
        // while it is counting just reset the delay, so a burst of taps ends in a single save 2
        // seconds after the last one.
        if (saveInProgress) {
            SaveAfterThis = 2;
        } else {
            SaveAfterThis = 2;
            StartCoroutine(SaveAfter());
        }

        return true;
    }

    public void OnClickIncreseMass() {
        var gman = SingletonBase<GameManager>.Instance;

        // Any tap during the spend-points phase moves the first-time flow on, even if no point is
        // then spent.
        if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)GameManager.GamePhase.SpendPoints) {
            SingletonBase<GameManager>.Instance.PlayerData.gamePhase++;
            SingletonBase<AnalyticsManager>.Instance.LogFirstTimeFlow(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
            SingletonBase<GameManager>.Instance.SaveGame();
        }

        // At the max, the tap does nothing. _mass moves only when a point is available, the same
        // condition IncreaseStat checks, which keeps it equal to the stored level.
        if (_mass >= StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel) {
            return;
        }
        if (gman.PlayerData.characterUpgradePoints[gman.activeCharacter - 1] > 0) {
            _mass++;
        }

        // On success, plays the sound. Once the stored level reaches half the max, it unlocks the
        // two upgraded Car skinsets and equips them on the P1 and P2 outfits. The Contains check
        // on the first part name makes this happen once per car, so later taps past the threshold
        // add nothing.
        if (IncreaseStat(massLevel, gman.PlayerData.massLevels, StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel)) {
            SingletonBase<AudioManager>.Instance.FXPlayOneShot("upgrade_mass_v2", 1.2f, 1f, 0f, true);
            if (gman.PlayerData.massLevels[gman.activeCharacter - 1] >= StaticDataObjects.Cars[gman.activeCharacter - 1].maxDensityLevel * 0.5f) {
                if (!SingletonBase<GameManager>.Instance.PlayerData.UnlockedParts.Contains("Upgraded" + ((CarID)gman.activeCharacter) + "Skin" + SkinGroups.Car)) {
                    SingletonBase<GameManager>.Instance.PlayerData.UnlockedParts.Add("Upgraded" + ((CarID)gman.activeCharacter) + "Skin" + SkinGroups.Car);
                    SingletonBase<GameManager>.Instance.PlayerData.UnlockedParts.Add("UpgradedRed" + ((CarID)gman.activeCharacter) + "Skin" + SkinGroups.Car);
                    // Outfit keys are the CarID name with P1 or P2 appended; the indexer expects
                    // both entries to exist.
                    string p1Id = ((CarID)gman.activeCharacter) + "P1";
                    string p2Id = ((CarID)gman.activeCharacter) + "P2";
                    SingletonBase<GameManager>.Instance.PlayerData.CustomOutfits[p1Id].SkinsetGroupToSkinsetID[SkinGroups.Car] = "Upgraded" + ((CarID)gman.activeCharacter) + "Skin";
                    SingletonBase<GameManager>.Instance.PlayerData.CustomOutfits[p2Id].SkinsetGroupToSkinsetID[SkinGroups.Car] = "UpgradedRed" + ((CarID)gman.activeCharacter) + "Skin";

                    Debug.Log("Upgraded parts added for " + ((CarID)gman.activeCharacter));
                }
            }
        }
    }

    /// <summary>
    /// Same flow as the mass handler for acceleration: it checks maxVelocityLevel and unlocks the
    /// Helmet skinsets.
    /// </summary>
    public void OnClickIncreseAccelertion() {
        var gman = SingletonBase<GameManager>.Instance;

        if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)GameManager.GamePhase.SpendPoints) {
            SingletonBase<GameManager>.Instance.PlayerData.gamePhase++;
            SingletonBase<AnalyticsManager>.Instance.LogFirstTimeFlow(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
            SingletonBase<GameManager>.Instance.SaveGame();
        }

        if (_acceleration >= StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel) {
            return;
        }
        if (gman.PlayerData.characterUpgradePoints[gman.activeCharacter - 1] > 0) {
            _acceleration++;
        }

        if (IncreaseStat(accelerationLevel, gman.PlayerData.accelerationLevels, StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel)) {
            SingletonBase<AudioManager>.Instance.FXPlayOneShot("upgrade_speed_v3", 1.2f, 1f, 0f, true);
            if (gman.PlayerData.accelerationLevels[gman.activeCharacter - 1] >= StaticDataObjects.Cars[gman.activeCharacter - 1].maxVelocityLevel * 0.5f) {
                if (!SingletonBase<GameManager>.Instance.PlayerData.UnlockedParts.Contains("Upgraded" + ((CarID)gman.activeCharacter) + "Skin" + SkinGroups.Helmet)) {
                    SingletonBase<GameManager>.Instance.PlayerData.UnlockedParts.Add("Upgraded" + ((CarID)gman.activeCharacter) + "Skin" + SkinGroups.Helmet);
                    SingletonBase<GameManager>.Instance.PlayerData.UnlockedParts.Add("UpgradedRed" + ((CarID)gman.activeCharacter) + "Skin" + SkinGroups.Helmet);
                    string p1Id = ((CarID)gman.activeCharacter) + "P1";
                    string p2Id = ((CarID)gman.activeCharacter) + "P2";
                    SingletonBase<GameManager>.Instance.PlayerData.CustomOutfits[p1Id].SkinsetGroupToSkinsetID[SkinGroups.Helmet] = "Upgraded" + ((CarID)gman.activeCharacter) + "Skin";
                    SingletonBase<GameManager>.Instance.PlayerData.CustomOutfits[p2Id].SkinsetGroupToSkinsetID[SkinGroups.Helmet] = "UpgradedRed" + ((CarID)gman.activeCharacter) + "Skin";

                    Debug.Log("Upgraded parts added for " + ((CarID)gman.activeCharacter));
                }
            }
        }
    }

    /// <summary>
    /// Same flow for handling: it checks maxHandlingLevel and unlocks the Effects skinsets.
    /// </summary>
    public void OnClickIncreseHandling() {
        if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)GameManager.GamePhase.SpendPoints) {
            SingletonBase<GameManager>.Instance.PlayerData.gamePhase++;
            SingletonBase<AnalyticsManager>.Instance.LogFirstTimeFlow(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
            SingletonBase<GameManager>.Instance.SaveGame();
        }

        var gman = SingletonBase<GameManager>.Instance;

        if (_handling >= StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel) {
            return;
        }
        if (gman.PlayerData.characterUpgradePoints[gman.activeCharacter - 1] > 0) {
            _handling++;
        }

        if (IncreaseStat(handlingLevel, gman.PlayerData.handlingLevels, StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel)) {
            SingletonBase<AudioManager>.Instance.FXPlayOneShot("upgrade_handling_v2", 1.2f, 1f, 0f, true);
            if (gman.PlayerData.handlingLevels[gman.activeCharacter - 1] >= StaticDataObjects.Cars[gman.activeCharacter - 1].maxHandlingLevel * 0.5f) {
                if (!SingletonBase<GameManager>.Instance.PlayerData.UnlockedParts.Contains("Upgraded" + ((CarID)gman.activeCharacter) + "Skin" + SkinGroups.Effects)) {
                    SingletonBase<GameManager>.Instance.PlayerData.UnlockedParts.Add("Upgraded" + ((CarID)gman.activeCharacter) + "Skin" + SkinGroups.Effects);
                    SingletonBase<GameManager>.Instance.PlayerData.UnlockedParts.Add("UpgradedRed" + ((CarID)gman.activeCharacter) + "Skin" + SkinGroups.Effects);
                    string p1Id = ((CarID)gman.activeCharacter) + "P1";
                    string p2Id = ((CarID)gman.activeCharacter) + "P2";
                    SingletonBase<GameManager>.Instance.PlayerData.CustomOutfits[p1Id].SkinsetGroupToSkinsetID[SkinGroups.Effects] = "Upgraded" + ((CarID)gman.activeCharacter) + "Skin";
                    SingletonBase<GameManager>.Instance.PlayerData.CustomOutfits[p2Id].SkinsetGroupToSkinsetID[SkinGroups.Effects] = "UpgradedRed" + ((CarID)gman.activeCharacter) + "Skin";

                    Debug.Log("Upgraded parts added for " + ((CarID)gman.activeCharacter));
                }
            }
        }
    }

    /// <summary>
    /// Cycles activeCharacter within 1..numberOfCharacters, wrapping past the last back to 1; with
    /// 6 characters, 6 becomes 1. Update sees the new value on the next frame and redraws the bars
    /// and closes the popup.
    /// </summary>
    public void OnClickNextCharacter() {
        SingletonBase<GameManager>.Instance.activeCharacter++;
        if (SingletonBase<GameManager>.Instance.activeCharacter > SingletonBase<GameManager>.Instance.numberOfCharacters) {
            SingletonBase<GameManager>.Instance.activeCharacter = 1;
        }
        InitCharacterData();
    }

    /// <summary>
    /// Reverse direction: going below 1 wraps to numberOfCharacters.
    /// </summary>
    public void OnClickPreviousCharacter() {
        SingletonBase<GameManager>.Instance.activeCharacter--;
        if (SingletonBase<GameManager>.Instance.activeCharacter < 1) {
            SingletonBase<GameManager>.Instance.activeCharacter = SingletonBase<GameManager>.Instance.numberOfCharacters;
        }
        InitCharacterData();
    }

    /// <summary>
    /// Counts SaveAfterThis down by frame time and saves once it reaches zero or below. The final
    /// check skips the save if WillExitMenu has already saved and cleared saveInProgress.
    /// </summary>
    IEnumerator SaveAfter() {
        saveInProgress = true;

        while (SaveAfterThis > 0) {
            SaveAfterThis -= Time.deltaTime;
            yield return null;
        }

        if (saveInProgress) {
            saveInProgress = false;
            SingletonBase<GameManager>.Instance.SaveGame();
        }
    }

    /// <summary>
    /// Hides the preview popup, clears its shownUpgrade, and resets all three markers to white
    /// while keeping each image's alpha.
    /// </summary>
    public void CloseUpgradePopup() {
        UpgradePopupScript.gameObject.SetActive(false);
        UpgradePopupScript.shownUpgrade = "";
        foreach (Image i in velocityUpgradePoint.GetComponentsInChildren<Image>()) {
            i.color = new Color(1, 1, 1, i.color.a);
        }
        foreach (Image i in handlingUpgradePoint.GetComponentsInChildren<Image>()) {
            i.color = new Color(1, 1, 1, i.color.a);
        }
        foreach (Image i in massUpgradePoint.GetComponentsInChildren<Image>()) {
            i.color = new Color(1, 1, 1, i.color.a);
        }
    }

    /// <summary>
    /// Waits one frame, then adds this menu's object to the onboarding highlight.
    /// </summary>
    IEnumerator HighlightAll() {
        yield return null;
        SingletonBase<OnboardingBlackLayerV2>.Instance.AddToHighlight(gameObject);
    }
}
