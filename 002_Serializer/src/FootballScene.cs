using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A ball match of the older stack (football, and the sports played like it): a goal that
/// ScoreCounter reports wins the round for its player, the ball blows up, and the match is won at
/// GameManager.matchLength goals. In sudden death the launcher adds balls.
/// </summary>
public class FootballScene : BaseScene
{
    /// <summary>Real seconds of the 3-2-1 countdown that ends a pause of a LAN round start.</summary>
    public int unpauseCountdown = 3;
    /// <summary>The blast that blows the ball away after a goal.</summary>
    public float goalExplosionForce = 4000f;

    protected ScoreCounter _scoreCounter;
    protected bool _p1Goal;
    protected bool _p2Goal;
    protected Coroutine _explodeWithDelayRoutine;
    protected Coroutine _hideBallWithDelayRoutine;

    private Coroutine _countdownRoutine;
    private bool _goalSoundPlayed;

    protected override void Start()
    {
        Initialize();
        RestartRound();
    }

    /// <summary>Finds the scene's score keeper and camera, loads the arena and starts the match.</summary>
    protected void Initialize()
    {
        _gman = SingletonBase<GameManager>.Instance;
        _scoreCounter = FindObjectOfType<ScoreCounter>();
        GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
        if (cameraObject != null)
        {
            _levelCamera = cameraObject.GetComponent<Camera>();
        }
        _gameOver = false;
        LoadLevel(_gman.matchSettings.level);
        if (_scoreCounter != null)
        {
            _scoreCounter.ScoreForPlayer(0);
        }
        RaiseGameStateChanged(GameStateEvent.GameStarted);
        if (videoRecorder != null)
        {
            videoRecorder.StartRecording();
        }
    }

    protected override void RestartRound()
    {
        RestartRoundWithoutSpawning();
        HandleFootballSoundReset();
        SpawnCars();
    }

    /// <summary>Besides the base reset: no goal pending, the sudden-death balls gone, the ball to the launcher.</summary>
    protected override void RestartRoundWithoutSpawning()
    {
        base.RestartRoundWithoutSpawning();
        _p1Goal = false;
        _p2Goal = false;
        if (_scoreCounter != null)
        {
            _scoreCounter.ResetBalls();
        }
    }

    /// <summary>
    /// A goal for the player (1 or 2) while the round runs: the score goes up, the ball blows up
    /// and HandleHits decides the round in the next frame. Later goals of the same round do not
    /// count.
    /// </summary>
    public virtual void GoalScored(int player)
    {
        if (!_roundRunning)
        {
            return;
        }
        _roundRunning = false;
        if (player == 1)
        {
            _gman.footballScore1++;
            _p1Goal = true;
        }
        else if (player == 2)
        {
            _gman.footballScore2++;
            _p2Goal = true;
        }
        _scoreCounter.ScoreForPlayer(player);
        _explodeWithDelayRoutine = StartCoroutine(ExplodeBallWithDelay(0.3f));
        PlayGoalSoundEffects();
    }

    /// <summary>
    /// Decides a goal (player 1 first): the match ends once the score reaches matchLength,
    /// otherwise the next round follows.
    /// </summary>
    protected override void HandleHits()
    {
        if (_p1Goal)
        {
            _p1Goal = false;
            bool matchEnded = _gman.footballScore1 >= _gman.matchLength;
            if (matchEnded)
            {
                EndGame();
            }
            OnPlayerScored(1, _gman.footballScore1, matchEnded);
        }
        else if (_p2Goal)
        {
            _p2Goal = false;
            bool matchEnded = _gman.footballScore2 >= _gman.matchLength;
            if (matchEnded)
            {
                EndGame();
            }
            OnPlayerScored(2, _gman.footballScore2, matchEnded);
        }
    }

    protected override void OnSuddenDeathStarted()
    {
        if (_scoreCounter != null && (!NetworkClient.active || NetworkServer.active))
        {
            _scoreCounter.LaunchSuddenDeathBall();
        }
    }

    /// <summary>The balls blow up after the delay and are hidden until the next round.</summary>
    protected IEnumerator ExplodeBallWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (_scoreCounter == null)
        {
            yield break;
        }
        foreach (GameObject ball in _scoreCounter.AllBalls())
        {
            BallForceExplosion explosion = ball.GetComponent<BallForceExplosion>();
            if (explosion != null)
            {
                explosion.ForceExplode(goalExplosionForce);
            }
        }
        _hideBallWithDelayRoutine = StartCoroutine(HideBallsWithDelay(0.2f));
    }

    private IEnumerator HideBallsWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (_scoreCounter != null)
        {
            foreach (GameObject ball in _scoreCounter.AllBalls())
            {
                ball.SetActive(false);
            }
        }
    }

    /// <summary>The crowd cheers once per round, however many balls go in.</summary>
    protected void PlayGoalSoundEffects()
    {
        if (_goalSoundPlayed)
        {
            return;
        }
        _goalSoundPlayed = true;
        SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[] { "Crowd_Goal_01", "Crowd_Goal_02" });
    }

    /// <summary>A new round may cheer again.</summary>
    protected void HandleFootballSoundReset()
    {
        _goalSoundPlayed = false;
    }

    /// <summary>Stops the match's time (a LAN round waits for the cars).</summary>
    protected void Pause()
    {
        if (_countdownRoutine != null)
        {
            StopCoroutine(_countdownRoutine);
            _countdownRoutine = null;
        }
        Time.timeScale = 0f;
    }

    /// <summary>In a LAN match the time goes on after a countdown (MultiplayerScene.CountdownTick).</summary>
    protected void Unpause()
    {
        if (_gman.matchSettings.gameMode == Utils.GameMode.Multiplayer && unpauseCountdown > 0)
        {
            _countdownRoutine = StartCoroutine(UnpauseAfterCountdown());
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    private IEnumerator UnpauseAfterCountdown()
    {
        for (int secondsLeft = unpauseCountdown; secondsLeft > 0; secondsLeft--)
        {
            MultiplayerScene.RaiseCountdownTick(secondsLeft);
            yield return new WaitForSecondsRealtime(1f);
        }
        MultiplayerScene.RaiseCountdownTick(0);
        Time.timeScale = 1f;
        yield return new WaitForSecondsRealtime(1f);
        MultiplayerScene.RaiseCountdownTick(-1);
        _countdownRoutine = null;
    }

    public override void Retry()
    {
        base.Retry();
        HandleFootballSoundReset();
    }
}
