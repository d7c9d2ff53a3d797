/*
 * Steers a computer-controlled car in a basketball level by returning a throttle of -1, 0 or 1
 * from each GetControl call and a one-shot jump from GetJump. GetControl first waits out the match
 * start, then finds the nearest ball, fixes flips that last too long, and otherwise drives toward
 * the ball or jumps when it is just above. Movement is summed over windows of calls, and the drive
 * direction flips for one window when the car barely moved. The opponent list follows BaseScene's
 * static car events, so Destroy must be called to unsubscribe.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIBasketballController : ICarController {

    public int minAIDifficulty = 1;

    private GameObject myGameObject;
    private Rigidbody2D myHead;
    private CarBehavior myCarBehaviour;
    private Rigidbody2D myBody;
    private ScoreCounter scoreCounter;
    private List<CarBehavior> opponentCarBehaviours;

    private float startMovingDelay;

    private Utils.LevelTheme levelType;

    private float _timer1;
    private float _timer2;

    /// <summary>
    /// Angles are in degrees: a body rotation of 90 or more in either sign while airborne counts as
    /// flipped, and 2 is how close to level the car must get before normal control resumes.
    /// </summary>
    private float flippingAngle = 80f;
    private float flippingTolerance = 10f;
    private float onAirStabilizeAngle = 20f;
    private float levelAngle = 2f;
    private float takeDownDirection;
    private float opponentCloseDistanceSq = 3600f;

    /// <summary>
    /// Grows by Time.deltaTime while flipped; once it reaches takeDownTime (0.5 s), the take-down
    /// branch keeps driving until the body is back near level.
    /// </summary>
    private float takeDownTimer;
    private float takeDownTime = 0.5f;

    private int controlFrame;
    private int framesPerControl = 2;
    private int pwmOneFrames = 1;
    private int pwmWidth = 40;
    /// <summary>
    /// Cycles 0 to 39, one step per GetControl call.
    /// </summary>
    private int pwmPosition;

    private bool wentAround;

    private bool jump;

    private bool reverseOnStart;
    private int tries;

    /// <summary>
    /// A zero lastPosition means not yet seeded; delta sums absolute helmet movement per window,
    /// and samples counts calls left in the window (80 for the first, 120 after).
    /// </summary>
    private Vector2 lastPosition = Vector2.zero;
    private Vector2 delta = Vector2.zero;
    private int samples = 80;
    private bool invertMovementDirection;

    private float waitTimer;
    private float reverseTimer;

    private BallLauncher _ballLauncher;

    public AIBasketballController(GameObject owner, List<CarBehavior> cars, Utils.LevelTheme levelType) {
        myGameObject = owner;
        myCarBehaviour = owner.GetComponent<CarBehavior>();
        myHead = myCarBehaviour.Helmet;
        myBody = myCarBehaviour.Body;
        this.levelType = levelType;

        opponentCarBehaviours = new List<CarBehavior>(1);

        for(int i = 0; i < cars.Count; i++) {
            CarAdded(cars[i]);
        }

        // Static events keep a reference to this controller until Destroy removes the handlers.
        BaseScene.CarAdded += CarAdded;
        BaseScene.CarRemoved += CarRemoved;
        scoreCounter = GameObject.FindObjectOfType<ScoreCounter>();

        // Add a chance to roll your car backwards on the start of the match
        if(Random.Range(0, 10) < 3) {
            reverseOnStart = true;
        }
    }

    public bool ControlsOn { get; set; }

    public int GetMinAIDifficulty() {
        return minAIDifficulty;
    }

    /// <summary>
    /// Returns 1 once per jump request set by GetControl, then clears it.
    /// </summary>
    public float GetJump(GameUI ui) {
        if(jump) {
            jump = false;
            return 1f;
        }
        return 0f;
    }

    public float GetControl() {
        samples--;

        if(samples <= 0) {
            // Check if we are actually moving
            if(delta.magnitude < 10f && !invertMovementDirection) {
                // We are stuck, invert movement
                invertMovementDirection = true;
            }
            else if (invertMovementDirection) {
                invertMovementDirection = false;
            }

            samples = 120;
            delta = Vector2.zero;
            wentAround = false;
        }

        Vector3 myHelmetPosition = myHead.position;
        // Far-off starting point, so any real ball is closer.
        Vector3 closestObject = new Vector3(10000, 10000, 0);

        float sqrSmallestDistance = float.MaxValue;
        CarBehavior closestOpponent = null;

        // Just start with the last stored position
        if(lastPosition == Vector2.zero) {
            lastPosition = myHelmetPosition;
        }

        // Accumulate the movement since the last stored position
        Vector2 temp = myHelmetPosition;
        temp = lastPosition - temp;
        temp.x = Mathf.Abs(temp.x);
        temp.y = Mathf.Abs(temp.y);
        delta += temp;

        // Do all the PWM stuff here
        pwmPosition += 1;
        if(pwmPosition >= pwmWidth) {
            pwmPosition = 0;
        }

        //check closest ball

        Vector3 bpos = scoreCounter.ball.transform.position;
        Vector3 gpos = scoreCounter.redGoal.transform.position;

        if (_ballLauncher == null) {
            _ballLauncher = scoreCounter.ballLauncher.GetComponent<BallLauncher>();
        }

        // With reverseOnStart the car backs up for 4 s of fixed time. Otherwise it holds still
        // until 0.3 s after the launcher reports a launched ball.
        if (reverseOnStart) {
            waitTimer += Time.fixedDeltaTime;
            reverseTimer += Time.fixedDeltaTime;

            if (reverseTimer < 4f) {
                return -1f;
            }
        } else {
            if (_ballLauncher.ballLaunched) {
                waitTimer += Time.fixedDeltaTime;
            }

            if (waitTimer < 0.3f) {
                return 0f;
            }
        }

        if (Vector2.Distance(myHelmetPosition, bpos) < Vector2.Distance(myHelmetPosition, closestObject)) {
            closestObject = bpos;
        }

        //check sudden death balls
        if(scoreCounter.spawnedSuddenDeathBalls != null && scoreCounter.spawnedSuddenDeathBalls.Count > 0) {
            for (int i = 0; i < scoreCounter.spawnedSuddenDeathBalls.Count; i++) {
                if (scoreCounter.spawnedSuddenDeathBalls[i] != null && Vector2.Distance(myHelmetPosition, scoreCounter.spawnedSuddenDeathBalls[i].transform.position) < Vector2.Distance(myHelmetPosition, closestObject)) {
                    closestObject = scoreCounter.spawnedSuddenDeathBalls[i].transform.position;
                }
            }
        }

        #region Flipping
        // Example: rotation -95 while airborne sets direction 1 and drives -1. After 0.5 s this
        // branch keeps returning -1 until rotation rises above -2, which resets the timer.
        if(takeDownTimer >= takeDownTime) {
            if(takeDownDirection >= 0) {
                if (myBody.rotation > -levelAngle) {
                    // Take control again as we are correcting
                    takeDownTimer = 0;
                }

                lastPosition = myHelmetPosition;

                if(invertMovementDirection) {
                    return 1f;
                }
                
                return -1f;
            }
            else {
                if (myBody.rotation < levelAngle) {
                    // Take control again as we are correcting
                    takeDownTimer = 0;
                }

                lastPosition = myHelmetPosition;

                if (invertMovementDirection) {
                    return -1f;
                }

                return 1f;
            }
        }

        // Check for big rotation angles and correct if needed
        if(myBody.rotation >= (flippingAngle + flippingTolerance)  && myCarBehaviour.IsOnGround() == false) {
            takeDownTimer += Time.deltaTime;
            takeDownDirection = -1;
            lastPosition = myHelmetPosition;

            if(invertMovementDirection) {
                return -1f;
            }

            return 1f;
        }
        else if(myBody.rotation < (-flippingAngle - flippingTolerance) && myCarBehaviour.IsOnGround() == false) {
            takeDownTimer += Time.deltaTime;
            takeDownDirection = 1;
            lastPosition = myHelmetPosition;

            if(invertMovementDirection) {
                return 1f;
            }

            return -1f;
        }
        #endregion

        // A ball within 60 units sideways and up to 70 above sets the jump flag and falls through
        // to the default drive. Otherwise the car returns -1 for a ball at larger x and 1 for
        // smaller x.
        if (Mathf.Abs(closestObject.x - myHelmetPosition.x) < 60 && closestObject.y > myHelmetPosition.y && Mathf.Abs(closestObject.y - myHelmetPosition.y) < 70) {
            jump = true;
        }
        else if (closestObject.x > myHelmetPosition.x) {
            return -1f;
        }
        else if (closestObject.x < myHelmetPosition.x) {
            return 1f;
        }

        // Reached when jumping or when the ball's x equals the helmet's x.
        lastPosition = myHelmetPosition;

        if(invertMovementDirection) {
            return -1f;
        }

        return 1f;
    }

    /// <summary>
    /// Example: speed 0.5 gives target 20, so it returns 1 for positions 0 to 20, which is 21 of
    /// every 40 steps.
    /// </summary>
    private float PwmControl(float speed)
    {
        int targetPosition = (int)Mathf.Floor(pwmWidth * speed);
        if(pwmPosition <= targetPosition) {
            return 1f;
        }

        return 0f;
    }

    public void Destroy() {
        BaseScene.CarAdded -= CarAdded;
        BaseScene.CarRemoved -= CarRemoved;
    }

    /// <summary>
    /// Only cars of another player are tracked, so teammates never enter the list.
    /// </summary>
    private void CarAdded(CarBehavior carScript) {
        if(carScript.gameObject == myGameObject) {
            // Same object, skip
            return;
        }

        if(carScript.GetPlayer() != myCarBehaviour.GetPlayer()) {
            opponentCarBehaviours.Add(carScript);
        }
    }

    private void CarRemoved(CarBehavior carScript) {
        if(carScript == myGameObject) {
            // Same object, skip
            return;
        }

        // List.Remove leaves the list unchanged when the car was never added.
        if(carScript.GetPlayer() != myCarBehaviour.GetPlayer()) {
            opponentCarBehaviours.Remove(carScript);
        }
    }
}
