/*
 * Steers an AI car in a ball mode. Each GetControl call returns 0 when the car or helmet is
 * missing, and otherwise a drive value of 1 or -1; it may also set a one-shot jump flag that the
 * next GetJump call reads and clears. The target is either the first tracked opponent or the
 * nearest ball, picked by who last touched the ball and where things sit on x. A flip-recovery
 * mode takes over when the body tilts past 90 degrees. A sampling window sums movement and flips
 * the output sign when the car has barely moved. The opponent list is kept current through
 * BaseScene events that the constructor subscribes and Destroy unsubscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public partial class AIGolfController : ICarController
{
	Vector2 lastPosition;
	Vector2 delta;
	private GameObject myGameObject;
	private Rigidbody2D myHead;
	private CarBehavior myCarBehaviour;
	private Rigidbody2D myBody;
	public int minAIDifficulty = 1;
	private ScoreCounter scoreCounter;
	private List<CarBehavior> opponentCarBehaviours;
	private float startMovingDelay;
	private LevelTheme levelType;
	private float _timer1;
	private float _timer2;
	private float flippingAngle = 80f;
	private float flippingTolerance = 10f;
	private float onAirStabilizeAngle = 20f;
	private float levelAngle = 2f;
	private float takeDownDirection;
	private float opponentCloseDistanceSq = 3600f;
	private float takeDownTimer;
	private float takeDownTime = 0.5f;
	private int controlFrame;
	private int framesPerControl = 2;
	private int pwmOneFrames = 1;
	private int pwmWidth = 40;
	private int pwmPosition;
	bool wentAround;
	bool jump;
	int tries;
	/// <summary>
	/// Counts down GetControl calls until the next stuck check; the first window is 80 calls and
	/// later windows are reset to 120.
	/// </summary>
	int samples = 80;
	bool invertMovementDirection;
	BallLauncher _ballLauncher;
	
	public AIGolfController(GameObject owner, List<CarBehavior> cars, LevelTheme levelType)
	{
		myGameObject = owner;
		myCarBehaviour = owner.GetComponent<CarBehavior>();
		myHead = myCarBehaviour.Helmet;
		myBody = myCarBehaviour.Body;
		this.levelType = levelType;
		opponentCarBehaviours = new List<CarBehavior>(1);
		for (int i = 0; i < cars.Count; i++)
		{
			CarAdded(cars[i]);
		}
		// These are static events, so they keep a reference to this controller until Destroy
		// removes the handlers.
		BaseScene.CarAdded += CarAdded;
		BaseScene.CarRemoved += CarRemoved;
		scoreCounter = GameObject.FindObjectOfType<ScoreCounter>();
	}

	public bool ControlsOn { get; set; }

	public int GetMinAIDifficulty()
	{
		return minAIDifficulty;
	}

	/// <summary>
	/// Reads and clears the jump flag, so one request yields exactly one 1; the ui argument is not
	/// used.
	/// </summary>
	public float GetJump(GameUI ui){
		if (jump == true) {
			jump = false;
			return 1f;
		}
		return 0f;
	}

	public float GetControl()
	{
		if (myCarBehaviour == null || myHead == null)
		{
			return 0f;
		}
		
		samples--;
		// At window end, less than 10 units of summed movement turns inversion on, and inversion
		// that was already on is turned off whatever the movement. Example: a magnitude of 4 while
		// not inverted flips the sign for the next 120 calls, then it reverts.
		if (samples <= 0) {
			if (delta.magnitude < 10f && invertMovementDirection == false) {
				invertMovementDirection = true;
			} else if (invertMovementDirection == true) {
				invertMovementDirection = false;
			}
			samples = 120;
			delta = Vector2.zero;
			wentAround = false;
		}
		
		Vector3 headPosition = myHead.position;
		
		Vector3 closestObjPosition = new Vector3(10000f,10000f,0f);
		float closestDistance = System.Single.MaxValue;
		CarBehavior closestCar = null;
		
		// A zero lastPosition is treated as unset, so the first call measures no movement.
		if (lastPosition == Vector2.zero) {
			lastPosition = headPosition;
		}
		
		//Define the distance we have travelled since the last frame
		Vector2 hPos = headPosition;
		// Absolute per-axis displacement is summed, so rocking back and forth still counts toward
		// delta.
		hPos = lastPosition - hPos;
		hPos.x = Mathf.Abs(hPos.x);
		hPos.y = Mathf.Abs(hPos.y);
		delta+=hPos;
		
		pwmPosition+=1;
		if (pwmPosition >= pwmWidth) {
			pwmPosition = 0;
		}
		
		Vector3 ballPosition = scoreCounter.ball.transform.position;
		Vector3 opponentPosition = scoreCounter.redGoal.transform.position;

		if (_ballLauncher == null) {
			_ballLauncher = scoreCounter.ballLauncher.GetComponent<BallLauncher>();
		}
		
		// This expects at least one opponent at index 0. The opponent becomes the target when it
		// is at greater x and the ball was not last touched by player 1. It is also the target
		// when it is at smaller x, the ball is at greater x, and player 2 touched the ball last.
		if (opponentCarBehaviours[0].Helmet.position.x > headPosition.x && scoreCounter.ball.GetComponent<GolfBall>().lastTouchedPlayer != 1) {
			closestObjPosition = opponentCarBehaviours[0].Helmet.position;
		} else if ((opponentCarBehaviours[0].Helmet.position.x < headPosition.x && ballPosition.x > headPosition.x) && scoreCounter.ball.GetComponent<GolfBall>().lastTouchedPlayer == 2) {
			closestObjPosition = opponentCarBehaviours[0].Helmet.position;
		} else {
			//Default to seeing the ball as closest object
			if (Vector2.Distance(headPosition,ballPosition) < Vector2.Distance(headPosition,closestObjPosition)) {
				// The far sentinel at (10000, 10000) lets the main ball win this first comparison
				// at any ordinary distance; sudden-death balls below replace it only when they are
				// nearer.
				closestObjPosition = ballPosition;
			}
			
			if (scoreCounter.spawnedSuddenDeathBalls != null) {
				if (scoreCounter.spawnedSuddenDeathBalls.Count > 0) {
					for (int i = 0; i < scoreCounter.spawnedSuddenDeathBalls.Count; i++) {
						if (scoreCounter.spawnedSuddenDeathBalls[i] != null) {
							if (Vector2.Distance(headPosition,scoreCounter.spawnedSuddenDeathBalls[i].transform.position) < Vector2.Distance(headPosition,closestObjPosition)) {
								closestObjPosition = scoreCounter.spawnedSuddenDeathBalls[i].transform.position;
							}
						}
					}
				}
			}
		}
			
		// Recovery mode starts once takeDownTimer has summed 0.5 s of tilt past ±90 degrees. The
		// timer is cleared only here, when the body comes back within 2 degrees of level on the
		// recovery side. Example: rotation 95 sets direction -1 and returns 1 uninverted; after
		// 0.5 s this branch keeps returning 1 until rotation drops below 2.
		if (takeDownTimer >= takeDownTime) {
			if (takeDownDirection >= 0f) {
				if (myBody.rotation > -1f*levelAngle) {
					takeDownTimer = 0f;
				}
				lastPosition = headPosition;
				if (invertMovementDirection == true) {
					return 1f;
				} else {
					return -1f;
				}
			} else {
				if (myBody.rotation < levelAngle) {
					takeDownTimer = 0f;
				}
				lastPosition = headPosition;
				if (invertMovementDirection == true) {
					return -1f;
				} else {
					return 1f;
				}
			}
		} else {
			
			// The thresholds are flippingAngle plus tolerance, 90 degrees either way; the output
			// sign matches the one recovery mode will use for the same direction.
			if (myBody.rotation >= flippingAngle+flippingTolerance) {
				takeDownTimer += Time.deltaTime;
				takeDownDirection = -1f;
				lastPosition = headPosition;
				if (invertMovementDirection == true) {
					return -1f;
				} else {
					return 1f;
				}
			} else if (myBody.rotation < (-flippingAngle)-flippingTolerance) {
				takeDownTimer += Time.deltaTime;
				takeDownDirection = 1f;
				lastPosition = headPosition;
				if (invertMovementDirection == true) {
					return 1f;
				} else {
					return -1f;
				}
			} else {
				
				// Grounded steering gives 1 for a target at smaller x and -1 for equal or greater
				// x, before inversion. Being airborne, or tilted past 80 degrees the wrong way,
				// falls through to the final branch.
				if (headPosition.x > closestObjPosition.x && myBody.rotation >= -flippingAngle && myCarBehaviour.IsOnGround()) {
					lastPosition = headPosition;
					if (invertMovementDirection == true) {
						return -1f;
					} else {
						return 1f;
					}
				} else if (headPosition.x <= closestObjPosition.x && myBody.rotation <= flippingAngle && myCarBehaviour.IsOnGround()) {
					// Jump is requested only within 20 units of the target on x and above 20 units
					// per second of horizontal speed.
					if (Mathf.Abs(closestObjPosition.x - headPosition.x) < 20f) {
						if (Mathf.Abs(myBody.velocity.x) > 20f) {
							jump = true;
						}
					}
					lastPosition = headPosition;
					if (invertMovementDirection == true) {
						return 1f;
					} else {
						return -1f;
					}
				} else {
					lastPosition = headPosition;
					if (invertMovementDirection == true) {
						return -1f;
					} else {
						return 1f;
					}
				}
			}
		}
	}

	public void Destroy()
	{
		BaseScene.CarAdded -= CarAdded;
		BaseScene.CarRemoved -= CarRemoved;
	}

	private void CarAdded(CarBehavior carScript)
	{
		// Skips this car and any car with the same player number, so only the other side's cars
		// are tracked.
		if (carScript.gameObject == myGameObject)
		{
			return;
		}
		if (carScript.GetPlayer() != myCarBehaviour.GetPlayer())
		{
			opponentCarBehaviours.Add(carScript);
		}
	}

	private void CarRemoved(CarBehavior carScript)
	{
		if (carScript == myGameObject)
		{
			return;
		}
		if (carScript.GetPlayer() != myCarBehaviour.GetPlayer())
		{
			opponentCarBehaviours.Remove(carScript);
		}
	}

	float PwmControl(float speed) {
		// Returns 1 while pwmPosition is at or below floor(40 × speed). Example: speed 0.5 gives
		// 20, so 21 of every 40 positions return 1.
		int opWidth = (int)Mathf.Floor(pwmWidth*speed);
		if (pwmPosition <= opWidth) {
			return 1f;
		}
		return 0f;
	}
}
