using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The score keeper of a ball match: knows the ball, the goals and the launcher, takes the goals
/// the goal triggers report and passes them to the scene, and shows the score. In sudden death it
/// adds balls (spawnedSuddenDeathBalls).
/// </summary>
public class ScoreCounter : MonoBehaviour
{
    public GameObject ball;
    /// <summary>The goal player 1 scores in (right side).</summary>
    public GameObject redGoal;
    /// <summary>The goal player 2 scores in (left side).</summary>
    public GameObject blueGoal;
    public GameObject ballLauncher;
    public Text player1ScoreText;
    public Text player2ScoreText;

    public List<GameObject> spawnedSuddenDeathBalls = new List<GameObject>();

    private FootballScene _scene;

    private FootballScene Scene
    {
        get
        {
            if (_scene == null)
            {
                _scene = FindObjectOfType<FootballScene>();
            }
            return _scene;
        }
    }

    /// <summary>
    /// From a goal trigger (displayOnly false): the goal goes to the scene, which counts it while
    /// the round runs; a sudden-death ball that went in is removed. From the scene (displayOnly,
    /// the default): the shown score is brought up to date.
    /// </summary>
    public void ScoreForPlayer(int player, bool displayOnly = true, Collider2D scoringBall = null)
    {
        if (displayOnly)
        {
            GameManager gman = SingletonBase<GameManager>.Instance;
            if (player1ScoreText != null)
            {
                player1ScoreText.text = gman.footballScore1.ToString();
            }
            if (player2ScoreText != null)
            {
                player2ScoreText.text = gman.footballScore2.ToString();
            }
            return;
        }

        if (scoringBall != null && spawnedSuddenDeathBalls.Remove(scoringBall.gameObject))
        {
            Destroy(scoringBall.gameObject);
        }
        if (Scene != null)
        {
            Scene.GoalScored(player);
        }
    }

    /// <summary>A car that the AI found stuck goes back to its spawn point.</summary>
    public void CarOutOfBounds(Transform car)
    {
        if (Scene != null)
        {
            Scene.CarOutOfBounds(car);
        }
    }

    /// <summary>The main ball and the sudden-death balls still in play.</summary>
    public List<GameObject> AllBalls()
    {
        var balls = new List<GameObject>();
        if (ball != null)
        {
            balls.Add(ball);
        }
        foreach (GameObject b in spawnedSuddenDeathBalls)
        {
            if (b != null)
            {
                balls.Add(b);
            }
        }
        return balls;
    }

    /// <summary>For a new round: the sudden-death balls go, the ball waits in the launcher.</summary>
    public void ResetBalls()
    {
        foreach (GameObject b in spawnedSuddenDeathBalls)
        {
            if (b != null)
            {
                Destroy(b);
            }
        }
        spawnedSuddenDeathBalls.Clear();

        if (ball == null)
        {
            return;
        }
        BallLauncher launcher = ballLauncher != null ? ballLauncher.GetComponent<BallLauncher>() : null;
        if (launcher != null)
        {
            launcher.AddToLaunchQueue(ball);
        }
        else
        {
            ball.SetActive(true);
        }
    }

    /// <summary>Sudden death: a copy of the ball is launched at the players.</summary>
    public void LaunchSuddenDeathBall()
    {
        if (ball == null || ballLauncher == null)
        {
            return;
        }
        GameObject extra = Instantiate(ball);
        extra.SetActive(true);
        spawnedSuddenDeathBalls.Add(extra);
        ballLauncher.GetComponent<BallLauncher>().AddToLaunchQueue(extra);
    }
}
