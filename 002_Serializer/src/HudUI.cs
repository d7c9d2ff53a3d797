/*
 * Drives the match HUD's countdown texts: a sudden-death timer that mission timers also use, a
 * multiplayer start countdown and a pause label. It reacts to static events from BaseScene,
 * MultiplayerScene and Multiplayer, subscribed in OnEnable and removed in OnDisable. On clients, a
 * coroutine started by Multiplayer.StartSuddenDeathTimer produces the sudden-death ticks locally
 * and sends them to the same SuddenDeathTimerTick handler that the scene event uses. Two flags
 * gate the timer: mission ticks take it over, and a game or mission end keeps it hidden until the
 * next game or round starts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HudUI : MonoBehaviour
{
    public Text suddenDeathTimer;
    public Text mpCountdownTimer;
    public GameObject pauseText;

    private Vector3 suddenDeathTimerOriginalScale;
    private RectTransform suddenDeathTimerRt;

    /// <summary>
    /// Set by the first mission tick and cleared only in OnEnable; while it is true, sudden-death
    /// ticks are ignored.
    /// </summary>
    private bool _timerUsedForMissions = false;
    /// <summary>
    /// Set when the game or mission ends or a mission timer goes negative; it blocks showing the
    /// timer again until GameStarted or RoundStarted.
    /// </summary>
    private bool _keepSuddenDeathTimerHidden = false;

    // When the Sudden Death countdown ends it is scaled down to near 0. This keeps a reference to that coroutine so we
    // can kill it when the game is paused
    private Coroutine _scaleDownCoroutine;

    // Keep track of whether or not the suddenDeathTimer GameObject was active before the game was paused
    private bool _activeBeforePause = false;

    // Keep track of the Sudden Death timer countdown string before the game was paused
    private string _textBeforePause;

    private Coroutine _suddenDeathCountdownRoutineClient;

    private void Start()
    {
        suddenDeathTimerRt = suddenDeathTimer.GetComponent<RectTransform>();
        suddenDeathTimerOriginalScale = suddenDeathTimerRt.localScale;
        suddenDeathTimer.color = new Color32(0, 198, 88, 255);
    }

    private void OnEnable()
    {
        _timerUsedForMissions = false;
        BaseScene.SuddenDeathTimerTick += SuddenDeathTimerTick;
        BaseScene.MissionTimerTick += MissionTimerTick;
        BaseScene.GameStateChanged += GameStateChanged;
        MultiplayerScene.CountdownTick += CountdownTick;
        Multiplayer.StartSuddenDeathTimer += StartSuddenDeathCountdown;
    }

    private void OnDisable()
    {
        BaseScene.SuddenDeathTimerTick -= SuddenDeathTimerTick;
        BaseScene.MissionTimerTick -= MissionTimerTick;
        BaseScene.GameStateChanged -= GameStateChanged;
        MultiplayerScene.CountdownTick -= CountdownTick;
        Multiplayer.StartSuddenDeathTimer -= StartSuddenDeathCountdown;
    }

    private void SuddenDeathTimerTick(int secondsLeft)
    {
        if (_timerUsedForMissions)
        {
            return;
        }

        // Ticks above 5 hide the timer. From 5 down to 0 the timer shows the number with a beep,
        // -1 shows the localized sudden-death text, and -2 starts the shrink-out. Values below -2
        // change nothing.
        int showTime = 5;
        if (NetworkServer.active && secondsLeft == showTime)
        {
        }

        if (secondsLeft > showTime)
        {
            if (suddenDeathTimer.gameObject.activeSelf)
            {
                suddenDeathTimer.gameObject.SetActive(false);
            }
        }
        else if (secondsLeft >= -2)
        {
            if (!suddenDeathTimer.gameObject.activeSelf && !_keepSuddenDeathTimerHidden)
            {
                suddenDeathTimer.gameObject.SetActive(true);
                // Restores full size in case an earlier ScaleOut left the timer shrunk.
                suddenDeathTimerRt.localScale = suddenDeathTimerOriginalScale;
                Debug.Log("Orig Scale: " + suddenDeathTimerRt.localScale);
            }

            if (secondsLeft == -1)
            {
                suddenDeathTimer.text = SingletonBase<LocalizationManager>.Instance.GetString("sudden_death");
            }
            else if (secondsLeft == -2)
            {
                _scaleDownCoroutine = StartCoroutine(ScaleOut());
            }
            else if (secondsLeft <= showTime)
            {
                suddenDeathTimer.text = secondsLeft.ToString();
                SingletonBase<AudioManager>.Instance.FXPlayOneShot("beep3", 0.3f);
            }
        }
    }

    private void CountdownTick(int secondsLeft)
    {
        // Negative values hide the countdown once it is over.
        if (secondsLeft < 0 && mpCountdownTimer.gameObject.activeSelf)
        {
            mpCountdownTimer.gameObject.SetActive(false);
        }

        if (secondsLeft >= 0)
        {
            if (!mpCountdownTimer.gameObject.activeSelf)
            {
                mpCountdownTimer.gameObject.SetActive(true);
            }

            // The color steps down as the count falls: red at 3 or more, orange at 2, yellow at 1
            // and green at 0, where the text becomes the localized "go".
            if (secondsLeft >= 3)
            {
                mpCountdownTimer.color = new Color32(255, 52, 52, 255);
            }
            else if (secondsLeft == 2)
            {
                mpCountdownTimer.color = new Color32(255, 152, 52, 255);
            }
            else if (secondsLeft == 1)
            {
                mpCountdownTimer.color = new Color32(255, 248, 52, 255);
            }
            else
            {
                mpCountdownTimer.color = new Color32(0, 198, 88, 255);
            }

            if (secondsLeft == 0)
            {
                mpCountdownTimer.text = SingletonBase<LocalizationManager>.Instance.GetString("go");
            }
            else
            {
                mpCountdownTimer.text = secondsLeft.ToString();
            }
        }
    }

    public void ShowPauseText()
    {
        // A timer that is already shrinking counts as not shown, so HidePauseText hides it instead
        // of restoring its text.
        if (suddenDeathTimer.gameObject.activeSelf && _scaleDownCoroutine == null)
        {
            _activeBeforePause = true;
            _textBeforePause = suddenDeathTimer.text;
        }
        else
            _activeBeforePause = false;

        suddenDeathTimer.gameObject.SetActive(true);

        if (_scaleDownCoroutine != null)
        {
            StopCoroutine(_scaleDownCoroutine);
            _scaleDownCoroutine = null;
        }
        suddenDeathTimerRt.localScale = suddenDeathTimerOriginalScale;

        pauseText.SetActive(true);

        pauseText.GetComponent<Text>().text = SingletonBase<LocalizationManager>.Instance.GetString("paused");
    }

    public void HidePauseText()
    {
        if (_activeBeforePause)
        {
            suddenDeathTimerRt.localScale = suddenDeathTimerOriginalScale;
            suddenDeathTimer.text = _textBeforePause;
        }
        else
            suddenDeathTimer.gameObject.SetActive(false);

        pauseText.SetActive(false);
    }

    private IEnumerator ScaleOut()
    {
        //scaling down suddenDeathTimer+animations
        Vector3 scaleVelocity = new Vector3(0.05f, 0.05f, 0.0f);
        // Shrinks x and y by 0.05 per frame until x reaches zero, so from a scale of 1 this takes
        // about 20 frames; z is left as it is.
        while (suddenDeathTimerRt.localScale.x > 0.0f)
        {
            suddenDeathTimerRt.localScale -= scaleVelocity;

            yield return null;
        }
        //end of - scaling down suddenDeathTimer+animations
        suddenDeathTimer.gameObject.SetActive(false);
        // Clearing the handle tells ShowPauseText that no shrink is running.
        _scaleDownCoroutine = null;
    }

    private void MissionTimerTick(int secondsLeft)
    {
        _timerUsedForMissions = true;
        if (!suddenDeathTimer.gameObject.activeSelf && !_keepSuddenDeathTimerHidden)
        {
            suddenDeathTimer.gameObject.SetActive(true);
        }

        // A negative mission time hides the timer until the next game or round start.
        if (secondsLeft < 0)
        {
            _keepSuddenDeathTimerHidden = true;
            suddenDeathTimer.gameObject.SetActive(false);
        }
        suddenDeathTimer.text = secondsLeft.ToString();
    }

    private void GameStateChanged(GameStateEvent gameStateEvent)
    {
        if (gameStateEvent == GameStateEvent.GameEnded ||
            gameStateEvent == GameStateEvent.MissionEnded)
        {
            _keepSuddenDeathTimerHidden = true;
            suddenDeathTimer.gameObject.SetActive(false);

            // Stops the client-side countdown so it sends no more ticks after the end.
            if (_suddenDeathCountdownRoutineClient != null)
            {
                StopCoroutine(_suddenDeathCountdownRoutineClient);
            }
        }
        else if (gameStateEvent == GameStateEvent.GameStarted ||
                 gameStateEvent == GameStateEvent.RoundStarted)
        {
            _keepSuddenDeathTimerHidden = false;
        }
    }

    #region Multiplayer

    private void StartSuddenDeathCountdown(int timer)
    {
        _suddenDeathCountdownRoutineClient = StartCoroutine(SuddenDeathCountdownClientSide(timer));
    }

    private IEnumerator SuddenDeathCountdownClientSide(float timer)
    {
        // Starting one above the timer makes the first frame always send a tick: for a timer of
        // 10, previousTime is 11 and Ceil(10) is 10.
        int previousTime = (int)(timer + 1);
        // Runs until the timer passes -5, so ticks down to -4 are sent, which covers the -1 text
        // step and the -2 shrink step.
        while (timer > -5.0f)
        {
            // The ceiling keeps each number shown until its second has fully passed, so 4.3
            // seconds left reads as 5.
            int newTime = (int)Mathf.Ceil(timer);
            if (newTime != previousTime)
            {
                SuddenDeathTimerTick(newTime);
                previousTime = newTime;
            }

            // Uses unscaled time, so Time.timeScale does not affect the countdown. Any frame whose
            // delta is a second or longer is skipped, so a stall does not jump several seconds.
            if (Time.unscaledDeltaTime < 1.0f)
                timer -= Time.unscaledDeltaTime;

            yield return null;
        }
    }
    #endregion
}
