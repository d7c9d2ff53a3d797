/*
 * Detects a ball entering a goal trigger and credits the scoring player through ScoreCounter and
 * the static OnGoal event. For golf balls and streetball balls the scorer is read from the ball
 * itself; otherwise the scoringPlayer field keeps its current value. For golf it also starts a
 * glow that Update grows, holds and shrinks. Update also flashes the optional goal effect and, on
 * its first frame, pushes goalType into the nearest ancestor Animator.
 */
using UnityEngine;

public class FootballGoal : MonoBehaviour
{
    public ScoreCounter game;
    public int goalType;
    public GameObject golfPole;
    public GameObject golfHoleGlow;

    
    public delegate void DoOnGoal(int scoringPlayer);
    /// <summary>
    /// The empty delegate gives the event a subscriber from the start, so invoking it does not need
    /// any other listener.
    /// </summary>
    public static event DoOnGoal OnGoal = delegate { };

    /// <summary>
    /// Public default; it keeps whatever value the last golf or streetball score set.
    /// </summary>
    public int scoringPlayer = 1;

    private int flashTimes = 5;
    private Animator animator;
    private bool init = false;
    private bool scaleGlowEffect = false;
    private float glowTimer = 0;
    public GameObject goalEffect;
    private bool flashGoalEffect = false;
    /// <summary>
    /// Alpha change per frame for the goal flash; its sign flips at each end of the fade.
    /// </summary>
    private float addition = -0.08f;

    public BasketballHoopCollider ColliderN;

    public bool DebugMode = false;

    // Use this for initialization
    void Start()
    {
        if (game == null)
        {
            game = FindObjectOfType<ScoreCounter>();
        }
        if (golfHoleGlow != null)
        {
            golfHoleGlow.GetComponentInChildren<SimpleFrameAnimation>().Pause();
        }
    }


    void OnTriggerEnter2D(Collider2D other)
    {
        // Score on goal detection

        if (other.CompareTag("Football"))
        {
            // Check which player scored
            if (other.gameObject.GetComponent<GolfBall>() != null)
            {
                scoringPlayer = other.gameObject.GetComponent<GolfBall>().lastTouchedPlayer; // lastTouchedBy player variable for golf. 1 = left player, 2 = right player                
                if (golfPole != null)
                {
                    golfPole.GetComponent<GolfFlag>().PlayPoleAnimation();
                }
                if (golfHoleGlow != null && !scaleGlowEffect)
                {
                    // A scale of zero means the previous glow has fully shrunk, which stops
                    // overlapping glows.
                    if (golfHoleGlow.transform.localScale.x <= 0) // Makes sure the animation only goes off once
                    {
                        SingletonBase<AudioManager>.Instance.FXPlayOneShot("clapping", 1.5f);
                        scaleGlowEffect = true;
                        if (scoringPlayer == 1)
                        {
                            golfHoleGlow.transform.GetComponent<SpriteRenderer>().color = new Color(0.2f, 1.25f, 1f, 163f / 255f);
                        }
                        else
                        {
                            golfHoleGlow.transform.GetComponent<SpriteRenderer>().color = new Color(1f, 109f / 255f, 99f / 255f, 163f / 255f);
                        }
                    }
                }

            }
            else if (other.gameObject.GetComponent<BasketballBehaviour>() != null)
            {
                SingletonBase<AudioManager>.Instance.FXPlayOneShot("Basketball_goal_Sukkana1", 1.5f);
            }

            if (other.gameObject.GetComponent<StreetBasketballBehaviour>() != null) // For streetball
            {
                scoringPlayer = other.gameObject.GetComponent<StreetBasketballBehaviour>().lastTouchedPlayer;
            }

            if (other.gameObject.GetComponent<Volleyball>() != null)
            {
                other.gameObject.GetComponent<Volleyball>().ShowScoreEffect();
            }


            // When a hoop collider is assigned, a score counts only if that collider is tracking
            // the ball and the ball is not moving upward faster than this goal's rigidbody.
            if (ColliderN != null)
            {
                //test the ball moving down if the ball center is under the line - does not work with watergun game because it is moving up most of the time
                if (ColliderN.balls.Contains(other))
                {
                    // Needs a BoxCollider2D on this object with an attached Rigidbody2D.
                    if (other.attachedRigidbody.velocity.y > gameObject.GetComponent<BoxCollider2D>().attachedRigidbody.velocity.y)
                        return;
                }
                else
                    return;
            }


            // Debug mode only logs, and skips both the score and the event.
            if (DebugMode)
            {
                Debug.Log("SCORE!!");
            }
            else
            {
                if (goalEffect != null)
                {
                    flashGoalEffect = true;
                }

                game.ScoreForPlayer(scoringPlayer, false, other);
                if (OnGoal != null)
                {
                    OnGoal(scoringPlayer);
                }
            }
        }
    }
    void Update()
    {
        // Runs once, on the first Update rather than in Start; it climbs parents until an Animator
        // is found, so one must exist above this object.
        if (!init)
        {
            // Find parent component and get the animator so we
            // can set the animation state through here.
            var parent = transform.parent;
            animator = null;
            while (animator == null)
            {
                animator = parent.GetComponent<Animator>();
                if (animator == null)
                {
                    parent = parent.parent;
                }
            }
            animator.SetInteger("State", goalType);
            init = true;
        }

        if (flashGoalEffect)
        {
            goalEffect.SetActive(true);
            // Resets RGB to white and shifts alpha by 0.08 each frame.
            goalEffect.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, goalEffect.GetComponent<SpriteRenderer>().color.a + addition);
            if (goalEffect.GetComponent<SpriteRenderer>().color.a <= 0 || goalEffect.GetComponent<SpriteRenderer>().color.a >= 1)
            {
                addition *= -1;
                // Each fade down to zero counts one flash, so five fades end the effect and re-arm
                // the counter.
                if (goalEffect.GetComponent<SpriteRenderer>().color.a <= 0)
                {
                    flashTimes--;
                }
            }
            if (flashTimes <= 0)
            {
                flashGoalEffect = false;
                flashTimes = 5;
                goalEffect.SetActive(false);
            }
        }

        // For golfhole glow
        if (golfHoleGlow != null)
        {
            if (scaleGlowEffect)
            {
                if (golfHoleGlow.transform.localScale.x < 1)
                {
                    golfHoleGlow.transform.localScale = new Vector3(golfHoleGlow.transform.localScale.x + 0.05f, golfHoleGlow.transform.localScale.y, golfHoleGlow.transform.localScale.z);
                    // Starting from zero, 0.05 per frame reaches full scale in about 20 frames,
                    // and then the frame animation plays once.
                    if (golfHoleGlow.transform.localScale.x >= 1)
                    {
                        golfHoleGlow.transform.localScale = Vector3.one;
                        scaleGlowEffect = false;
                        golfHoleGlow.GetComponentInChildren<SimpleFrameAnimation>().PlayOnce();
                    }
                }
            }
            if (golfHoleGlow.transform.localScale.x >= 1)
            {
                glowTimer += Time.deltaTime;

            }
            // Once the glow has held at full size for more than a second it shrinks by 0.05 per
            // frame. The timer stays above one while it shrinks, until the scale drops below 0.1
            // and x is set back to zero, ready for the next golf score.
            if (glowTimer > 1)
            {
                golfHoleGlow.transform.localScale = new Vector3(golfHoleGlow.transform.localScale.x - 0.05f, golfHoleGlow.transform.localScale.y, golfHoleGlow.transform.localScale.z);
                if (golfHoleGlow.transform.localScale.x < 0.1f)
                {
                    golfHoleGlow.transform.localScale = new Vector3(0, 1, 1);
                    glowTimer = 0;
                }
            }
        }
    }
}
