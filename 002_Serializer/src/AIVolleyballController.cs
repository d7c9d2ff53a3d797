/*
 * Computes steering and jump requests for a computer-driven volleyball car. GetControl either
 * chases the ball's predicted landing x from PredictLanding or waits at x = 200, braking or
 * accelerating to settle on that x. Flip recovery and position-based jump rules can then override
 * the result. Jumps go through a flag that GetJump consumes, limited by a timer that GetControl
 * counts down. Opponents are tracked through BaseScene events until Destroy unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIVolleyballController : ICarController
{

	public int minAIDifficulty = 1;
	private GameObject myGameObject;
	private Rigidbody2D myHead;
	private CarBehavior myCarBehaviour;
	private Rigidbody2D myBody;
	private ScoreCounter scoreCounter;
	private List<CarBehavior> opponentCarBehaviours;

	private Utils.LevelTheme levelType;

	private float flippingAngle = 60f;
		private float flippingTolerance = 10f;
	private float levelAngle = 2.0f;

	private float takeDownDirection;
	private float takeDownTimer;
	private float takeDownTime = 0.5f;

	private int pwmWidth = 40;

	private int pwmPosition;

	private Vector2 lastPosition = Vector2.zero;
	private Vector2 delta = Vector2.zero;
	private bool jump;

	private float jumpTimer;
	private int invertMovementDirection=0;

	private int didNotMoveCount;

	private BallLauncher _ballLauncher;

	private int samples = 30;

	public AIVolleyballController(
	   GameObject owner,
	   List<CarBehavior> cars,
	   Utils.LevelTheme levelType)
	{
		myGameObject = owner;
		myCarBehaviour = owner.GetComponent<CarBehavior>();
		myHead = myCarBehaviour.Helmet;
		myBody = myCarBehaviour.Body;


		this.levelType = levelType;

		opponentCarBehaviours = new List<CarBehavior>(1);
		for (int i = 0; i < cars.Count; i++)
			CarAdded(cars[i]);
		BaseScene.CarAdded += CarAdded;
		BaseScene.CarRemoved += CarRemoved;

		scoreCounter = Object.FindObjectOfType<ScoreCounter>();
	}


	public bool ControlsOn { get; set; }

	private int ignoreInputs;
	private bool FollowingBall;

	public int GetMinAIDifficulty()
	{
		return minAIDifficulty;
	}

	/// <summary>
	/// A pending jump fires only if the timer has run out, which starts a 0.5 s wait; otherwise the
	/// request is dropped rather than kept.
	/// </summary>
	public float GetJump(GameUI ui)
	{
		if (jump)
		{

			if (jumpTimer < 0)
			{
				jump = false;
				jumpTimer = 0.5f;

				return 1;
			}

		}
		jump = false;
		return 0;
	}

	public float GetControl()
	{
		jumpTimer -= Time.deltaTime;
		int toReturn = -2;
		bool currentFollowingBall = false;

		// The ball counts as in play for this car once its x is at least 20; a switch between
		// modes cancels any pending input skip.
		if (scoreCounter.ball.transform.position.x < 20)
			currentFollowingBall = false;
		else
			currentFollowingBall = true;

		if (currentFollowingBall != FollowingBall)
		{
			FollowingBall = currentFollowingBall;
			ignoreInputs = 0;
		}

		// After a stall decision ignoreInputs is 1, so the following call also returns 0 before
		// steering resumes.
		if (ignoreInputs > 0)
		{
			ignoreInputs--;
			return 0;
		}

		Vector3 designatedTarget = Vector3.zero;
		Rigidbody2D target = null;
		Vector2 targetVelocity = Vector2.zero;

		if (currentFollowingBall)
		{
			designatedTarget = scoreCounter.ball.transform.position;
			target = scoreCounter.ball.GetComponent<Rigidbody2D>();

			targetVelocity = target.velocity;

			designatedTarget = PredictLanding(target, myBody.position);
		}
		else
		{
			designatedTarget = new Vector3(200, myBody.position.y, 0);
		}

		float distToX = designatedTarget.x - myBody.position.x;


		float xSpeedVariator = 0;

		// Gap between current |vx| and remaining |distance|. Example: vx 50 with the target 30
		// ahead gives 20; if that is no stall, speed exceeds distance and 1 is returned to brake.
		// -1 is chosen when the target lies at larger x and more speed is needed.
		xSpeedVariator = Mathf.Abs(Mathf.Abs(myBody.velocity.x) - Mathf.Abs(distToX));

		if (myBody.velocity.x > 0 && distToX > 0)
		{
			if (xSpeedVariator < myCarBehaviour.VelocityDistanceRatioToStall ||
				(Mathf.Abs(myBody.velocity.x) < myCarBehaviour.VelocityToStartStall &&
				Mathf.Abs(distToX) < myCarBehaviour.DistanceToStartStall))
			{
				toReturn = 0;
				ignoreInputs = 1;
			}
			else
			{
				if (Mathf.Abs(myBody.velocity.x) < Mathf.Abs(distToX))
				{
					if (distToX > 0)
					{
						toReturn = -1;
					}
					else
					{
						toReturn = 1;
					}
				}
				else
				{
					if (distToX > 0)
					{
						toReturn = 1;
					}
					else
					{
						toReturn = -1;
					}
				}
			}
		}
		else
		{
			if (xSpeedVariator < myCarBehaviour.VelocityDistanceRatioToStall ||
				(Mathf.Abs(myBody.velocity.x) < myCarBehaviour.VelocityToStartStall &&
				Mathf.Abs(distToX) < myCarBehaviour.DistanceToStartStall))
			{
				toReturn = 0;
				ignoreInputs = 1;
			}
			else
			{
				if (distToX > 0)
				{
					toReturn = -1;
				}
				else
				{
					toReturn = 1;
				}
			}
		}

		if (toReturn == -2)
		{
			if (distToX > 0)
			{
				toReturn = -1;
			}
			else
			{
				toReturn = 1;
			}
		}


		// Flip recovery: a tilt past 70 degrees either way builds up takeDownTimer while
		// countering. After 0.5 s the car keeps steering in the stored direction, and the timer
		// resets once rotation crosses back past ±2.
		if (takeDownTimer >= takeDownTime)
		{
			jump = false;
			if (takeDownDirection >= 0)
			{
				if (myBody.rotation > -levelAngle)
					takeDownTimer = 0;
				toReturn = -1;
			}
			else
			{
				if (myBody.rotation < levelAngle)
					takeDownTimer = 0;
				toReturn = 1;
			}

		}
		else if (myBody.rotation >= flippingAngle + flippingTolerance)
		{
			takeDownTimer += Time.deltaTime;
			takeDownDirection = -1f;
			toReturn = 1;
		}
		else if (myBody.rotation < -flippingAngle - flippingTolerance)
		{
			takeDownTimer += Time.deltaTime;
			takeDownDirection = 1f;
			toReturn = -1;
		}
		else if (FollowingBall)
		{
			if (myBody.velocity.x < 0)
			{
				float distToBallX = scoreCounter.ball.transform.position.x - myBody.position.x;
				if (distToBallX < 0 && distToBallX > -30)
				{
					if (scoreCounter.ball.transform.position.y > myBody.position.y)
					{

						if (scoreCounter.ball.transform.position.y < myBody.position.y + 100 &&
							myBody.rotation > 0 && myBody.rotation < 80)
						{
							jump = true;
						}
					}
				}
			}
		}

		// Left of x = -10, a car in flip recovery is forced to -1 and jumps; otherwise it jumps
		// while still right of -80.
		if (myBody.position.x < -10)
		{
			if (takeDownTimer >= takeDownTime)
			{
				toReturn = -1;
				jump = true;
			}
			else
			{
				if (myBody.position.x > -80)
				{
					jump = true;
				}
			}
		}

		return toReturn;
	}

	/// <summary>
	/// Estimates a time from the height difference as sqrt(|distY / (0.5 g + vy)|) and shifts x by
	/// vx times it. Example: distY 100, g -9.81, vy 0 and vx 10 give a time near 4.52 and a shift
	/// near 45. The result is offset by VolleyballOffset, kept at least 30 plus that offset and
	/// placed at the car's height.
	/// </summary>
	private Vector3 PredictLanding(Rigidbody2D target, Vector3 locationSelf)
	{
		Vector3 whereTargetWillBe = target.position;

		float distY = target.position.y - locationSelf.y;
		float velocityY = target.velocity.y;
		float time = distY / ((0.5f * Physics2D.gravity.y) + velocityY);
		time = Mathf.Sqrt(Mathf.Abs(time));
		float dispX = target.velocity.x * time;

		whereTargetWillBe.x += dispX;
		whereTargetWillBe.x += myCarBehaviour.VolleyballOffset;
		if (whereTargetWillBe.x < 30 + myCarBehaviour.VolleyballOffset)
		{
			whereTargetWillBe.x = 30 + myCarBehaviour.VolleyballOffset;
		}

		whereTargetWillBe.y = locationSelf.y;

		return whereTargetWillBe;
	}

	public void Destroy()
	{
		BaseScene.CarAdded -= CarAdded;
		BaseScene.CarRemoved -= CarRemoved;
	}

	/// <summary>
	/// Skips this car itself and any car with the same player number.
	/// </summary>
	private void CarAdded(CarBehavior carScript)
	{
		if (carScript.gameObject == myGameObject)
			return;
		if (carScript.GetPlayer() != myCarBehaviour.GetPlayer())
			opponentCarBehaviours.Add(carScript);
	}

	private void CarRemoved(CarBehavior carScript)
	{
		if (carScript == myGameObject)
			return;
		if (carScript.GetPlayer() != myCarBehaviour.GetPlayer())
			opponentCarBehaviours.Remove(carScript);
	}
	/// <summary>
	/// Returns 1 while pwmPosition is at most floor(40 * speed).
	/// </summary>
	private float PwmControl(float speed)
	{
		int top = (int)Mathf.Floor(pwmWidth * speed);
		if (pwmPosition <= top)
		{
			return 1f;
		}
		return 0f;
	}
}
