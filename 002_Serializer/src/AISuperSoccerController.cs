/*
 * Computes per-step steering and jump requests for a computer-driven soccer car. GetControl
 * collects opponents, goals and the balls in play, and uses SetItemDistance to keep the nearest
 * item behind and in front of the car. It then picks a target, adds skill-scaled random noise and
 * asks GetSimplyfiedControl for a direction. That direction can then be overridden for mid-air
 * attitude, target arrival and being stuck. GetControl only sets the jump flag; GetJump consumes
 * it behind a cooldown that only GetControl counts down. The opponent list follows BaseScene add
 * and remove events until Destroy unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AISuperSoccerController : ICarController
{

	public int minAIDifficulty = 1;
	private GameObject myGameObject;
	private Rigidbody2D myHead;
	private SecretSoccerCarBehaviour myCarBehaviour;
	private Rigidbody2D myBody;
	private ScoreCounter scoreCounter;
	/// <summary>
	/// Cars whose player number differs from this car's, filled from the constructor's list and
	/// kept current by the BaseScene events.
	/// </summary>
	private List<SecretSoccerCarBehaviour> opponentCarBehaviours;
	private float startMovingDelay;

	private Utils.LevelTheme levelType;

	public enum AITarget
	{
		Self,
		Enemy,
		EnemyGoal,
		OwnGoal,
		BallBack,
		BallFront
	}

	private enum AIRelativeTargetDirection
	{
		Back,
		Front
	}

	/// <summary>
	/// The first three values double as the exclusive upper speed bounds used in GetControl: below
	/// 20 is Stopped, below 75 Slow, below 150 Intermediate, anything else Fast.
	/// </summary>
	private enum AIRelativeSpeed
	{
		Stopped = 20,
		Slow = 75,
		Intermediate = 150,
		Fast = 250
	}

	private enum AIMovementDirection
	{
		Forward,
		Backward
	}

	private float _timer1 = 0;
	private float _timer2 = 0;
	public float flippingAngle = 60f;

	public float flippingTolerance;
	private float onAirStabilizeAngle = 20;


	private float levelAngle = 2.0f;

	private float takeDownDirection;
	private float opponentCloseDistanceSq = 60 * 60;
	private float takeDownTimer;
	private float takeDownTime = 0.5f;
	private int controlFrame;
	private int framesPerControl = 2;
	private int pwmOneFrames = 1;
	private int pwmWidth = 40;

	private int pwmPosition;

	private bool wentAround;

	private Vector2 lastPosition = Vector2.zero;
	private Vector2 delta = Vector2.zero;
	private bool jump;
	private int tries;
	private int samples = 80;
	private bool invertMovementDirection;

	private BallLauncher _ballLauncher;
	private GameObject TargetMarker;
	private int didNotMoveCount;

	public AISuperSoccerController(
	   GameObject owner,
	   List<CarBehavior> cars,
	   Utils.LevelTheme levelType)
	{
		myGameObject = owner;
		myCarBehaviour = owner.GetComponent<SecretSoccerCarBehaviour>();
		myHead = myCarBehaviour.Helmet;
		myBody = myCarBehaviour.Body;

		this.levelType = levelType;

		opponentCarBehaviours = new List<SecretSoccerCarBehaviour>(1);
		for (int i = 0; i < cars.Count; i++)
			CarAdded(cars[i]);
		BaseScene.CarAdded += CarAdded;
		BaseScene.CarRemoved += CarRemoved;

		scoreCounter = Object.FindObjectOfType<ScoreCounter>();

		// Jump raycasts only see colliders on the Level and Football layers; NameToLayer gives a
		// layer index, so each index is shifted into its bit.
		int levelLayerMask = 1 << LayerMask.NameToLayer("Level");
		int footballLayerMask = 1 << LayerMask.NameToLayer("Football");
		finalMask = levelLayerMask | footballLayerMask;
	}

	private AITarget currentTarget = AITarget.OwnGoal;
	private AITarget lastTarget = AITarget.OwnGoal;
	private AIRelativeTargetDirection targetRelativeDirection;

	private Vector3 selfPosition = Vector3.zero;
	private Vector3 closestOpponentInFront = Vector3.zero;
	private Vector3 closestOpponentBehind = Vector3.zero;
	private Vector3 opponentGoal = Vector3.zero;
	private Vector3 selfGoal = Vector3.zero;
	private Vector3 closestBallInFront = Vector3.zero;
	private Vector3 closestBallBehind = Vector3.zero;

	private float stuckTime;

	/// <summary>
	/// While false, GetControl returns 0 and skips every update, including the jump cooldown
	/// countdown.
	/// </summary>
	public bool ControlsOn { get { return aiOn; } set { aiOn = value; } }

	public AITarget CurrentAITarget
	{
		get
		{
			return currentTarget;
		}

	}

	private bool aiOn = false;
	private float lastControl;
	private int finalMask;

	/// <summary>
	/// Reset to -1 at the start of each GetControl call, meaning nothing found on that side yet; a
	/// positive value is the distance to the current best item.
	/// </summary>
	private float distanceToClosestBallInFront;
	private float distanceToClosestBallBehind;
	private float distanceToClosestOpponentInFront;
	private float distanceToClosestOpponentBehind;

	private bool jumpViability;
	private bool doNotJump;
	private bool reachedTarget;

	/// <summary>
	/// Lowered once by the skill level and clamped at 50; a jump is only viable for targets closer
	/// than this.
	/// </summary>
	private float maxAiJumpDistance = 100;

	private float xVelocity;
	private float yVelocity;

	/// <summary>
	/// -1 means not loaded yet; GetControl reads the tournament difficulty on its first active
	/// call.
	/// </summary>
	int AISkill = -1;

	private AIRelativeSpeed currentXSpeed = AIRelativeSpeed.Stopped;
	private AIRelativeSpeed currentYSpeed = AIRelativeSpeed.Stopped;
	private AIMovementDirection currentMovementDirection;

	private BaseScene _scene;
	/// <summary>
	/// Seconds until GetJump may fire again; counted down by GetControl with fixedDeltaTime and
	/// allowed to go negative.
	/// </summary>
	private float jumpCD = -1;

	public int GetMinAIDifficulty()
	{
		return minAIDifficulty;
	}

	/// <summary>
	/// Returns 1 once for a pending jump when the cooldown has run out, clearing the flag and
	/// restarting a 0.25 s cooldown; while cooling down the jump stays pending and 0 is returned.
	/// </summary>
	public float GetJump(GameUI ui)
	{
		if (jump)
		{
			if (jumpCD > 0)
			{
				return 0;
			}
			else
			{
				jump = false;
				jumpCD = 0.25f;
				return 1;
			}

		}
		return 0;
	}

	public float GetControl()
	{
		if (!ControlsOn)
			return 0;

		jumpCD -= Time.fixedDeltaTime;

		if (AISkill < 0)
		{
			// Example: difficulty 30 leaves a jump range of 70; difficulty 60 would give 40, which
			// is clamped up to 50.
			AISkill = SingletonBase<GameManager>.Instance.PlayerData.AIDifficultyTournament;
			maxAiJumpDistance = maxAiJumpDistance - AISkill;
			if (maxAiJumpDistance < 50)
			{
				maxAiJumpDistance = 50;
			}
		}

		// Player 1 treats positive x velocity as forward and the other player negative x; zero
		// velocity counts as backward for player 1 and forward for the other.
		xVelocity = myCarBehaviour.Body.velocity.x;
		if (xVelocity > 0)
		{
			if (myCarBehaviour.GetPlayer() == 1)
			{
				currentMovementDirection = AIMovementDirection.Forward;
			}
			else
			{
				currentMovementDirection = AIMovementDirection.Backward;
			}
		}
		else
		{
			if (myCarBehaviour.GetPlayer() == 1)
			{
				currentMovementDirection = AIMovementDirection.Backward;
			}
			else
			{
				currentMovementDirection = AIMovementDirection.Forward;
			}
		}

		xVelocity = Mathf.Abs(myCarBehaviour.Body.velocity.x);

		// Example: |vx| = 100 is not below 75 but is below 150, so Intermediate.
		if (xVelocity < 20)
		{
			currentXSpeed = AIRelativeSpeed.Stopped;
		}
		else if (xVelocity < 75)
		{
			currentXSpeed = AIRelativeSpeed.Slow;
		}
		else if (xVelocity < 150)
		{
			currentXSpeed = AIRelativeSpeed.Intermediate;
		}
		else
		{
			currentXSpeed = AIRelativeSpeed.Fast;
		}

		yVelocity = Mathf.Abs(myCarBehaviour.Body.velocity.y);

		if (yVelocity < 20)
		{
			currentYSpeed = AIRelativeSpeed.Stopped;
		}
		else if (yVelocity < 75)
		{
			currentYSpeed = AIRelativeSpeed.Slow;
		}
		else if (yVelocity < 150)
		{
			currentYSpeed = AIRelativeSpeed.Intermediate;
		}
		else
		{
			currentYSpeed = AIRelativeSpeed.Fast;
		}

		// Restore the signed velocities; the stuck check at the end reads the signed x value.
		xVelocity = myCarBehaviour.Body.velocity.x;
		yVelocity = myCarBehaviour.Body.velocity.y;

		distanceToClosestBallInFront = -1;
		distanceToClosestBallBehind = -1;
		distanceToClosestOpponentBehind = -1;
		distanceToClosestOpponentInFront = -1;

		selfPosition = myBody.position;
		List<Vector3> opponentPositions = new List<Vector3>();
		foreach (SecretSoccerCarBehaviour cb in opponentCarBehaviours)
		{
			opponentPositions.Add(cb.Body.transform.position);
			// Infinity is passed while a side has no best yet, so any opponent at a non-zero
			// distance can claim that side.
			var result = SetItemDistance(cb.Body.transform.position,
				distanceToClosestOpponentBehind > 0f ? distanceToClosestOpponentBehind : Mathf.Infinity,
				distanceToClosestOpponentInFront > 0f ? distanceToClosestOpponentInFront : Mathf.Infinity);

			if (!float.IsNegativeInfinity(result))
			{

				if (result < 0)
				{
					closestOpponentBehind = cb.Body.transform.position;
					distanceToClosestOpponentBehind = -result;
				}
				else if (result > 0)
				{
					closestOpponentInFront = cb.Body.transform.position;
					distanceToClosestOpponentInFront = result;
				}
			}

		}

		// Goals are set before the ball passes because SetItemDistance reads them for its
		// beyond-the-goal check.
		if (myCarBehaviour.GetPlayer() == 1)
		{
			opponentGoal = scoreCounter.redGoal.transform.position;
			selfGoal = scoreCounter.blueGoal.transform.position;
		}
		else
		{
			opponentGoal = scoreCounter.blueGoal.transform.position;
			selfGoal = scoreCounter.redGoal.transform.position;
		}

		if (_ballLauncher == null)
		{
			_ballLauncher = scoreCounter.ballLauncher.GetComponent<BallLauncher>();
		}

		if (scoreCounter.spawnedSuddenDeathBalls != null && scoreCounter.spawnedSuddenDeathBalls.Count > 0)
		{
			foreach (GameObject spawnedBall in scoreCounter.spawnedSuddenDeathBalls)
			{
				// Null entries are skipped, so destroyed sudden-death balls still listed are
				// ignored.
				if (spawnedBall == null)
					continue;
				var result = SetItemDistance(spawnedBall.transform.position,
					distanceToClosestBallBehind > 0f ? distanceToClosestBallBehind : Mathf.Infinity,
					distanceToClosestBallInFront > 0f ? distanceToClosestBallInFront : Mathf.Infinity);

				if (!float.IsNegativeInfinity(result))
				{

					if (result < 0)
					{
						closestBallBehind = spawnedBall.transform.position;
						distanceToClosestBallBehind = -result;
					}
					else if (result > 0)
					{
						closestBallInFront = spawnedBall.transform.position;
						distanceToClosestBallInFront = result;
					}
				}

			}
		}

		// The main ball only counts after launch and competes with sudden-death balls through the
		// same best-distance arguments.
		if (_ballLauncher.ballLaunched)
		{

			var result = SetItemDistance(scoreCounter.ball.transform.position,
				distanceToClosestBallBehind > 0 ? distanceToClosestBallBehind : Mathf.Infinity,
				distanceToClosestBallInFront > 0 ? distanceToClosestBallInFront : Mathf.Infinity);

			if (!float.IsNegativeInfinity(result))
			{
				if (result < 0)
				{
					closestBallBehind = scoreCounter.ball.transform.position;
					distanceToClosestBallBehind = -result;
				}
				else if (result > 0)
				{
					closestBallInFront = scoreCounter.ball.transform.position;
					distanceToClosestBallInFront = result;
				}
			}
		}

		// Example: behind 20 and in front 120 gives ratio 6 > 5, so BallBack; behind 30 and in
		// front 120 gives ratio 4, so BallFront. With no ball on either side the car guards its
		// own goal.
		if (distanceToClosestBallInFront < 0 && distanceToClosestBallBehind < 0)
		{
			currentTarget = AITarget.OwnGoal;
		}
		else if (distanceToClosestBallInFront > 0 && distanceToClosestBallBehind > 0)
		{
			if (IsALotCloser(distanceToClosestBallBehind, distanceToClosestBallInFront))
			{
				currentTarget = AITarget.BallBack;
			}
			else
			{
				currentTarget = AITarget.BallFront;
			}
		}
		else if (distanceToClosestBallInFront > 0)
		{
			currentTarget = AITarget.BallFront;
		}
		else
		{
			currentTarget = AITarget.BallBack;
		}


		Vector3 designatedTarget = Vector3.zero;
		float targetDistance = 0f;
		switch (currentTarget)
		{
			case AITarget.Self:
				designatedTarget = selfPosition;
				targetDistance = -1;
				doNotJump = true;
				targetRelativeDirection = AIRelativeTargetDirection.Back;
				break;

			case AITarget.Enemy:
				if (distanceToClosestOpponentBehind > 0)
				{
					designatedTarget = closestOpponentBehind;
					targetDistance = -1;
				}
				else
				{
					designatedTarget = closestOpponentInFront;
					targetDistance = -1;
				}
				doNotJump = true;
				break;

			case AITarget.EnemyGoal:
				designatedTarget = opponentGoal;
				targetDistance = -1;
				doNotJump = true;
				targetRelativeDirection = AIRelativeTargetDirection.Front;
				break;

			case AITarget.OwnGoal:
				designatedTarget = selfGoal;
				// The guard point sits 100 units off the goal along x, +x for player 1 and -x for
				// the other; only horizontal distance is measured.
				if (myCarBehaviour.GetPlayer() == 1)
				{
					designatedTarget.x += 100;
				}
				else
				{
					designatedTarget.x -= 100;
				}
				targetDistance = Mathf.Abs(selfPosition.x - designatedTarget.x);

				doNotJump = true;
				targetRelativeDirection = AIRelativeTargetDirection.Back;
				break;

			case AITarget.BallBack:
				designatedTarget = closestBallBehind;
				// Aim 10 below the ball and 10 to one side; the x side is mirrored between players
				// and between front and back balls.
				if (myCarBehaviour.GetPlayer() == 1)
				{
					designatedTarget.x += 10;
					designatedTarget.y -= 10;
				}
				else
				{
					designatedTarget.x -= 10;
					designatedTarget.y -= 10;
				}

				targetDistance = Vector3.Distance(designatedTarget, selfPosition);
				doNotJump = false;
				targetRelativeDirection = AIRelativeTargetDirection.Back;
				break;

			case AITarget.BallFront:
				designatedTarget = closestBallInFront;
				if (myCarBehaviour.GetPlayer() == 1)
				{
					designatedTarget.x -= 10;
					designatedTarget.y -= 10;
				}
				else
				{
					designatedTarget.x += 10;
					designatedTarget.y -= 10;
				}

				targetDistance = Vector3.Distance(designatedTarget, selfPosition);
				doNotJump = false;
				targetRelativeDirection = AIRelativeTargetDirection.Front;
				break;
		}

		float neverKnowAddon = 0;
		// Integer Random.Range excludes its upper bound, so the factor is 0 to 4. Example: skill 3
		// and draw 2 give ±6, added to x and to y each with half chance and always to the
		// distance.
		neverKnowAddon = AISkill * UnityEngine.Random.Range(0, 5);

		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			neverKnowAddon = -neverKnowAddon;
		}

		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			designatedTarget.x += neverKnowAddon;
		}

		if (UnityEngine.Random.Range(0, 2) == 1)
		{
			designatedTarget.y += neverKnowAddon;
		}

		targetDistance += neverKnowAddon;

		float toReturn = GetSimplyfiedControl(designatedTarget, targetDistance, myCarBehaviour.GetPlayer(), out jumpViability);

		// Normalise rotation into [0, 360): for -30, -30/360 = -0.083, floor -1, fraction 0.917,
		// times 360 gives 330.
		float y = myBody.rotation / 360;
		float floored = Mathf.Floor(y);
		y = y - floored;
		y *= 360;
		// With fewer than two tyres grounded, steer toward a preferred angle. It is 320 or 40
		// depending on player and on whether the target is in front or behind, or level 0 when
		// exactly one tyre is down.
		if (myCarBehaviour.TyresOnGround < 2)
		{
			flippingTolerance = 20;
			float front = 0;
			if (myCarBehaviour.GetPlayer() == 1)
			{
				front = 320;
				if (targetRelativeDirection == AIRelativeTargetDirection.Back)
				{
					front = 40;
				}
			}
			else
			{
				front = 40;
				if (targetRelativeDirection == AIRelativeTargetDirection.Back)
				{
					front = 320;
				}
			}

			if (myCarBehaviour.TyresOnGround == 1)
			{
				front = 0;
			}

			float fixControlLeft = 0;
			float fixControlRight = 0;

			// Left is the angle gained going up from y to front, right the angle going down, each
			// wrapped through 360. Example: front 40 and y 350 give left 50 and right 310; 50
			// exceeds the 20 tolerance and left is shorter, so -1.
			if (front >= y)
			{
				fixControlLeft = front - y;
				fixControlRight = y + 360 - front;
			}
			else
			{
				fixControlLeft = 360 - y + front;
				fixControlRight = y - front;
			}

			float fixControl = Mathf.Min(fixControlLeft, fixControlRight);
			if (fixControl > flippingTolerance)
			{
				if (fixControlLeft < fixControlRight)
				{
					toReturn = -1;
				}
				else
				{
					toReturn = 1;
				}
			}
		}

		if (jumpViability && !doNotJump)
		{
			// Example: skill 5 cancels the jump on 15 of 1000 draws. Otherwise, with charges left,
			// a 300-unit ray toward the target allows the jump when it hits nothing or first hits
			// a Football-tagged collider.
			if (UnityEngine.Random.Range(0, 1000) < AISkill + 10)
			{
				jump = false;
			}
			else if (myCarBehaviour._jumpCharges > 0)
			{
				RaycastHit2D raycastHit = Physics2D.Raycast(selfPosition, designatedTarget - selfPosition, 300, finalMask);

				if (raycastHit.collider != null)
				{
					if (raycastHit.collider.tag == "Football")
					{
						jump = true;
					}
					else
					{
						jump = false;
					}
				}
				else
				{
					jump = true;
				}
			}
		}


		lastControl = toReturn;

		// On a target change, and on every call while chasing a ball, reachedTarget is cleared
		// with chance AISkill in 10; skill 3 gives 30% and skill 10 or more makes it certain.
		if (lastTarget != currentTarget || currentTarget == AITarget.BallBack || currentTarget == AITarget.BallFront)
		{
			if (UnityEngine.Random.Range(0, 10) < AISkill)
			{
				reachedTarget = false;
			}
		}

		// Arrival within 10 units is confirmed with the same chance. While within 100 after
		// arriving, a Fast car keeps pushing in its movement direction and a slower one coasts
		// with 0. This runs after the in-air correction and can replace it.
		if (targetDistance < 10 && !reachedTarget)
		{
			if (UnityEngine.Random.Range(0, 10) < AISkill)
			{
				reachedTarget = true;
			}
		}
		else if (targetDistance < 100 && reachedTarget)
		{
			if (UnityEngine.Random.Range(0, 10) < AISkill)
			{
				if (currentXSpeed > AIRelativeSpeed.Intermediate)
				{
					if (currentMovementDirection == AIMovementDirection.Forward)
					{
						toReturn = 1;
					}
					else
					{
						toReturn = -1;
					}
				}
				else
				{
					toReturn = 0;
				}
			}
		}

		// AISkill / 10 is integer division: with skill 7 a jump is requested after 0.5 s stuck,
		// and skill 15 raises that to 1.5 s. Below the limit this assignment also clears a jump
		// set earlier in the call.
		if (!reachedTarget && Mathf.Abs(xVelocity) < 20)
		{
			stuckTime += Time.fixedDeltaTime;
			jump = stuckTime > 0.5f + AISkill / 10;
		}
		else
		{
			stuckTime = 0;
		}

		// Remembered so the next call can detect a target change.
		lastTarget = currentTarget;

		return toReturn;
	}

	/// <summary>
	/// Returns -1 when the target lies at larger x than the helmet, 1 when smaller and 0 when
	/// equal. A jump is viable only for targets above the helmet and closer than maxAiJumpDistance.
	/// </summary>
	private float GetSimplyfiedControl(Vector3 pos, float distance, int player, out bool jumpViability)
	{
		Vector3 head = myHead.position;

		float control = 0;

		if (pos.x > head.x)
		{
			control = -1;
		}
		else if (pos.x < head.x)
		{
			control = 1;
		}

		jumpViability = false;
		if (pos.y > head.y && distance < maxAiJumpDistance)
		{
			jumpViability = true;
		}

		return control;
	}

	/// <summary>
	/// True when b is more than five times a; with a = 0 and a positive b the ratio is infinite, so
	/// also true.
	/// </summary>
	private bool IsALotCloser(float a, float b)
	{
		float ratio = b / a;
		if (ratio > 5)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Encodes the result by sign: a negative distance for an item behind (lower x for player 1,
	/// higher x for the other), a positive one for in front, and 0 when it is not closer than the
	/// current best on its side. Negative infinity remains only when the item lies beyond either
	/// goal's x and is not closer than that best.
	/// </summary>
	private float SetItemDistance(Vector3 itemPosition, float closestDistanceItemBehind, float closestDistanceItemInFront)
	{
		float itemDistance = Vector3.Distance(selfPosition, itemPosition);
		float itemDistanceRelative = 0;

		if (myCarBehaviour.GetPlayer() == 1)
		{

			if (itemPosition.x > opponentGoal.x || itemPosition.x < selfGoal.x)
			{
				itemDistanceRelative = float.NegativeInfinity;
			}

			// For either player an item at exactly the car's x falls into the in-front branch.
			if (selfPosition.x > itemPosition.x)
			{
				if (closestDistanceItemBehind > itemDistance)
				{
					itemDistanceRelative = -itemDistance;
				}
			}
			else
			{
				if (closestDistanceItemInFront > itemDistance)
				{
					itemDistanceRelative = itemDistance;
				}
			}
		}
		else
		{

			if (itemPosition.x < opponentGoal.x || itemPosition.x > selfGoal.x)
			{
				itemDistanceRelative = float.NegativeInfinity;
			}

			if (selfPosition.x < itemPosition.x)
			{
				if (closestDistanceItemBehind > itemDistance)
				{
					itemDistanceRelative = -itemDistance;
				}
			}
			else
			{
				if (closestDistanceItemInFront > itemDistance)
				{
					itemDistanceRelative = itemDistance;
				}
			}
		}

		return itemDistanceRelative;
	}

	/// <summary>
	/// Needed when the controller is discarded; otherwise the static BaseScene events keep it
	/// referenced and keep updating its opponent list.
	/// </summary>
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
			opponentCarBehaviours.Add(carScript as SecretSoccerCarBehaviour);
	}

	private void CarRemoved(CarBehavior carScript)
	{
		if (carScript == myGameObject)
			return;
		if (carScript.GetPlayer() != myCarBehaviour.GetPlayer())
			opponentCarBehaviours.Remove(carScript as SecretSoccerCarBehaviour);
	}
	/// <summary>
	/// Returns 1 while pwmPosition is at most floor(pwmWidth * speed); with width 40 and speed 0.5
	/// that covers positions up to 20.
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
