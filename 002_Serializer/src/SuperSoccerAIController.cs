/*
 * Per-call AI for one car. OnUpdate reads the car's velocity, finds the nearest ball and opponent
 * ahead of and behind it relative to its attack direction, picks a target point, adds skill-scaled
 * noise, and turns the result into left or right input and jumps. Player1 is treated as the left
 * side, attacking toward increasing x. The jump cooldown, stuck timer, reached-target flag and
 * last target carry across calls. OnUpdate needs AIControlsOn set and a car assigned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI controller created for Super Soccer Champions games, where its easy to put a target point to the active car
/// behaviors: points to the closest ball and jumps when the ball is above and near; if no ball is in the field, it goes back to its own goal
/// The AI has different speed and direction calls:
/// OnHorizontal() for movements
/// OnJump() for jumps
/// </summary>
public class SuperSoccerAIController 
{
    protected enum AIMovementDirection
    {
        Forward,
        Backward
    }
    protected enum AIRelativeTargetDirection
    {
        Back,
        Front
    }
    /// <summary>
    /// These values double as the speed thresholds in OnUpdate: below 20 is Stopped, below 75 Slow,
    /// below 150 Intermediate, and anything else Fast.
    /// </summary>
    protected enum AIRelativeSpeed
    {
        Stopped=20,
        Slow=75,
        Intermediate=150,
        Fast=250
    }

    /// <summary>
    /// A negative value means the skill has not been read yet; OnUpdate then loads it from the
    /// player's tournament AI difficulty.
    /// </summary>
    protected int _aiSkill = -1;

    public enum AITarget
    {
        Self,
        Enemy,
        EnemyGoal,
        OwnGoal,
        BallBack,
        BallFront
    }

    protected AITarget currentTarget = AITarget.OwnGoal;
    protected AITarget lastTarget = AITarget.OwnGoal;


    protected Car _carToControl;
    protected PlayerType _player;
    protected bool _aiControlsOn;
    private float lastControl;
    protected float stuckTime;
    
    /// <summary>
    /// Seconds left before another jump is allowed; it is reduced by the time passed to OnUpdate
    /// and reset to 0.25 after each jump.
    /// </summary>
    protected float jumpCD;

    protected float flippingTolerance;
    protected bool jump;

    /// <summary>
    /// Each of these is -1 when nothing was found this call; only a positive value makes the
    /// matching position field meaningful.
    /// </summary>
    protected float distanceToClosestBallInFront;
    protected float distanceToClosestBallBehind;
    protected float distanceToClosestOpponentInFront;
    protected float distanceToClosestOpponentBehind;

    protected Vector3 selfPosition = Vector3.zero;
    protected Vector3 closestOpponentInFront = Vector3.zero;
    protected Vector3 closestOpponentBehind = Vector3.zero;
    protected Vector3 opponentGoal = Vector3.zero;
    protected Vector3 selfGoal = Vector3.zero;
    protected Vector3 closestBallInFront = Vector3.zero;
    protected Vector3 closestBallBehind = Vector3.zero;

    /// <summary>
    /// The distance under which a higher target makes a jump viable; it is lowered once by the
    /// skill value and floored at 50.
    /// </summary>
    protected float maxAiJumpDistance = 100f;

    protected bool jumpViability;
    protected bool doNotJump;

    /// <summary>
    /// Set at random, depending on skill, once the car is within 10 units of its target; while set
    /// and within 100 units, steering follows the speed rule in OnUpdate instead of the target.
    /// </summary>
    protected bool reachedTarget;

    protected float xVelocity;
    protected float yVelocity;
    protected AIRelativeSpeed currentXSpeed = AIRelativeSpeed.Stopped;
    protected AIRelativeSpeed currentYSpeed = AIRelativeSpeed.Stopped;

    protected AIMovementDirection currentMovementDirection;
    protected AIRelativeTargetDirection targetRelativeDirection;





    public Car CarToControl
    {
        get { return _carToControl; }
        set { _carToControl = value; }
    }
    public PlayerType Player
    {
        get { return _player; }
        set { _player = value; }
    }
    public bool AIControlsOn
    {
        get { return _aiControlsOn; }
        set { _aiControlsOn = value; }
    }

    public int AISkill
    {
        get { return _aiSkill; }
        set { _aiSkill = value; }
    }


    void OnCarSuperShotValueChanged(Car sender, PlayerType type, float currentValue)
    {
    }
    void OnCarJumpValueChanged(Car sender, PlayerType type, float currentValue)
    {
    }

    void OnJump()
    {
        if (_carToControl == null) return;
        _carToControl.Jump();
    }

    /// <summary>
    /// Maps the sign of h to movement in one direction only and sets H to -1, 0 or 1; a value of
    /// zero releases both directions.
    /// </summary>
    void OnHorizontal(float h)
    {
        if (_carToControl == null) return;
        if (h < 0f)
        {
            _carToControl.MoveLeft(true);
            _carToControl.MoveRight(false);
            _carToControl.H = -1f;
        }
        else if (h > 0f)
        {
            _carToControl.MoveLeft(false);
            _carToControl.MoveRight(true);
            _carToControl.H = 1f;
        }
        else
        {
            _carToControl.MoveLeft(false);
            _carToControl.MoveRight(false);
            _carToControl.H = 0f;
        }
    }

    public AITarget CurrentAITarget
    {
        get { return currentTarget; }
    }


    public virtual void OnUpdate(float time)
    {

        if(!_aiControlsOn)
        {
            return;
        }
        // Player1 is the left side; this decides which way counts as forward and which goals are
        // own and opponent.
        bool leftSide = _carToControl.Player==PlayerType.Player1 ;

        jumpCD -= time;

        // This only runs while _aiSkill is negative, so an AISkill set beforehand skips both the
        // lookup and the jump-range reduction; e.g. skill 3 gives a range of 97.
        if (_aiSkill < 0)
        {
            _aiSkill = GameManager.Instance.PlayerData.AIDifficultyTournament;
            maxAiJumpDistance -= _aiSkill;
            maxAiJumpDistance = Mathf.Max(maxAiJumpDistance,50f);
        }

        //Relative horizontal direction
        xVelocity = _carToControl.Body.velocity.x;
        // Forward means toward the opponent: positive x velocity for the left side and
        // non-positive for the right. Zero velocity therefore counts as Backward for the left side
        // and Forward for the right.
        if (xVelocity > 0f)
        {
            if (leftSide)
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
            if (leftSide)
            {
                currentMovementDirection = AIMovementDirection.Backward;

            }
            else
            {
                currentMovementDirection = AIMovementDirection.Forward;

            }
        }

        //Relative horizobntal speed
        xVelocity = Mathf.Abs(_carToControl.Body.velocity.x);
        // e.g. an absolute x velocity of 100 falls in the Intermediate band.
        if (xVelocity < 20f)
        {
            currentXSpeed = AIRelativeSpeed.Stopped;
        }
        else if (xVelocity < 75f)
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
        //Relative vertical speed
        yVelocity = Mathf.Abs(_carToControl.Body.velocity.y);
        if (yVelocity < 20f)
        {
            currentYSpeed = AIRelativeSpeed.Stopped;
        }
        else if (yVelocity < 75f)
        {
            currentYSpeed = AIRelativeSpeed.Slow;
        }
        else if (yVelocity < 150)
        {
            currentYSpeed = AIRelativeSpeed.Intermediate;
        }
        else
        {
            currentYSpeed =AIRelativeSpeed.Fast;
        }

        // Restores the signed velocities after the absolute values were used for banding.
        xVelocity = _carToControl.Body.velocity.x;
        yVelocity = _carToControl.Body.velocity.y;

        //Closest balls and cars   
        //Closest cars
        distanceToClosestBallInFront = -1f;
        distanceToClosestBallBehind = -1f;
        distanceToClosestOpponentBehind = -1f;
        distanceToClosestOpponentInFront = -1f;

        selfPosition = _carToControl.Body.position;


        List<Vector3> cars = new List<Vector3>();
        foreach (Car car in BasicScene.ActiveCars)
        {
            if (car.Player != _carToControl.Player)
            {
                cars.Add(car.Body.transform.position);
                // opponents
                float distance = this.SetItemDistance(car.Body.transform.position, distanceToClosestOpponentBehind > 0f ? distanceToClosestOpponentBehind : float.PositiveInfinity, distanceToClosestOpponentInFront > 0f ? distanceToClosestOpponentInFront : float.PositiveInfinity);
                // A negative result is behind and is stored as a positive distance, a positive
                // result is in front, and 0 or negative infinity leaves the current best
                // unchanged.
                if (!float.IsNegativeInfinity(distance))
                {
                    if (distance < 0f)
                    {
                        closestOpponentBehind = car.Body.transform.position;
                        distanceToClosestOpponentBehind = -distance;
                    }
                    else if (distance > 0f)
                    {
                        closestOpponentInFront = car.Body.transform.position;
                        distanceToClosestOpponentInFront = distance;
                    }
                }
            }
        }

        // Expects at least one goal in each side's list.
        if (leftSide)
        {
            opponentGoal = BasicScene.ActiveP2Goals[0].transform.position;
            selfGoal = BasicScene.ActiveP1Goals[0].transform.position;
        }
        else
        {
            opponentGoal = BasicScene.ActiveP1Goals[0].transform.position;
            selfGoal = BasicScene.ActiveP2Goals[0].transform.position;
        }

        //Closest balls
        if (BasicScene.ActiveBalls.Count > 1)
        {
            foreach (Rigidbody2D ball in BasicScene.ActiveBalls)
            {
                if (ball == null)
                {
                    continue;
                }
                float distance = this.SetItemDistance(ball.transform.position, distanceToClosestBallBehind > 0f ? distanceToClosestBallBehind : float.PositiveInfinity, distanceToClosestBallInFront > 0f ? distanceToClosestBallInFront : float.PositiveInfinity);
                if (!float.IsNegativeInfinity(distance))
                {
                    if (distance < 0f)
                    {
                        closestBallBehind = ball.transform.position;
                        distanceToClosestBallBehind = -distance;
                    }
                    else if (distance > 0f)
                    {
                        closestBallInFront = ball.transform.position;
                        distanceToClosestBallInFront = distance;
                    }
                }
            }
        }
        else if (BasicScene.ActiveBalls.Count > 0)
        {
            float distance = this.SetItemDistance(BasicScene.ActiveBalls[0].transform.position, distanceToClosestBallBehind > 0f ? distanceToClosestBallBehind : float.PositiveInfinity, distanceToClosestBallInFront > 0f ? distanceToClosestBallInFront : float.PositiveInfinity);
            if (!float.IsNegativeInfinity(distance))
            {
                if (distance < 0f)
                {
                    closestBallBehind = BasicScene.ActiveBalls[0].transform.position;
                    distanceToClosestBallBehind = -distance;
                }
                else
                {
                    closestBallInFront = BasicScene.ActiveBalls[0].transform.position;
                    distanceToClosestBallInFront = distance;
                }
            }
        }


        //targets
        if (distanceToClosestBallInFront < 0f && distanceToClosestBallBehind < 0f)
        {
            currentTarget = AITarget.OwnGoal;
        }
        else if (distanceToClosestBallInFront > 0f && distanceToClosestBallBehind > 0f)
        {
            if (this.IsALotCloser(distanceToClosestBallBehind, distanceToClosestBallInFront)) //Ball behind means "del otro lado"
            {
                currentTarget = AITarget.BallBack;
            }
            else
            {
                currentTarget = AITarget.BallFront;
            }
        }
        else if (distanceToClosestBallInFront > 0f)
        {
            currentTarget =AITarget.BallFront;
        }
        else
        {
            currentTarget = AITarget.BallBack;
        }

        Vector3 position = Vector3.zero;
        float distance2 = 0f;
        switch (currentTarget)
        {
            case AITarget.Self:
                position = selfPosition;
                distance2 = -1f;
                doNotJump = true;
                targetRelativeDirection = AIRelativeTargetDirection.Back;
                break;
            case AITarget.Enemy:
                if (distanceToClosestOpponentBehind > 0f)
                {
                    position = closestOpponentBehind;
                    distance2 = -1f;
                }
                else
                {
                    position = closestOpponentInFront;
                    distance2 = -1f;
                }
                doNotJump = true;
                break;
            case AITarget.EnemyGoal:
                position = opponentGoal;
                distance2 = -1f;
                doNotJump = true;
                targetRelativeDirection = AIRelativeTargetDirection.Front;
                break;
            // The own-goal target sits 100 units in front of the goal, toward the field, and only
            // the horizontal gap counts as distance.
            case AITarget.OwnGoal:
                position = selfGoal;
                if (leftSide)
                {
                    position.x += 100f;
                }
                else
                {
                    position.x -= 100f;
                }
                distance2 = Mathf.Abs(selfPosition.x - position.x);
                doNotJump = true;
                targetRelativeDirection = AIRelativeTargetDirection.Back;
                break;
            // Ball targets are offset 10 units down and 10 units horizontally toward the car's
            // side of the ball, use straight-line distance, and allow jumping.
            case AITarget.BallBack:
                position = closestBallBehind;

                if (leftSide)
                {
                    position.x += 10f;
                    position.y -= 10f;
                }
                else
                {
                    position.x -= 10f;
                    position.y -= 10f;
                }
                distance2 = Vector3.Distance(position, selfPosition);
                doNotJump = false;
                targetRelativeDirection = AIRelativeTargetDirection.Back;
                break;
            case AITarget.BallFront:
                position = closestBallInFront;
                if (leftSide)
                {
                    position.x -= 10f;
                    position.y -= 10f;
                }
                else
                {
                    position.x += 10f;
                    position.y -= 10f;
                }
                distance2 = Vector3.Distance(position, selfPosition);
                doNotJump = false;
                targetRelativeDirection = AIRelativeTargetDirection.Front;
                break;
        }


        // The noise is the skill times a whole number from 0 to 4, with a random sign, added to x
        // and to y each with even odds and always to the distance; e.g. skill 3 can shift the
        // target by up to 12 units.
        float rand = 0;

        rand = _aiSkill * UnityEngine.Random.Range(0, 5);
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            rand = -rand;
        }
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            position.x += rand;
        }
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            position.y += rand;
        }
        distance2 += rand;
        // Returns -1 when the target is to the right, 1 when it is to the left and 0 when level;
        // the sign is flipped again when passed to OnHorizontal.
        float control = GetSimplyfiedControl(position, distance2, leftSide ? 1 : 2, out jumpViability);

        //Check for Flipping

        float angularPosition = _carToControl.Body.rotation / 360f;
        float decimalPart = Mathf.Floor(angularPosition);
        decimalPart = angularPosition - decimalPart;
        decimalPart = decimalPart * 360f;

        // While airborne, the control is overridden to turn toward a preferred angle. That angle
        // is 320 for a left-side car with the target ahead and 40 with it behind, mirrored for the
        // right side, or 0 when only partly in the air.
        if (_carToControl.PartlyInAir || _carToControl.FullyInAir)
        {
            flippingTolerance = 20f;
            float initialUprightPosition = 0f;
            if (leftSide)
            {
                initialUprightPosition = 320f;

                if (targetRelativeDirection == AIRelativeTargetDirection.Back)
                {
                    initialUprightPosition = 40f;
                }
            }
            else
            {
                initialUprightPosition = 40f;

                if (targetRelativeDirection == AIRelativeTargetDirection.Back)
                {
                    initialUprightPosition = 320f;
                }
            }
            if (_carToControl.PartlyInAir)
            {
                initialUprightPosition = 0f;
            }


            // The first value is how far the angle must grow to reach the preferred angle, the
            // second how far it must shrink; e.g. a preferred 320 at 100 gives 220 and 140.
            float orinalOrientationClockwise = 0f;
            float orinalOrientationClockwise2 = 0f;
            if (initialUprightPosition >= decimalPart)
            {
                orinalOrientationClockwise = initialUprightPosition - decimalPart;
                orinalOrientationClockwise2 = decimalPart + 360f - initialUprightPosition;
            }
            else
            {
                orinalOrientationClockwise = 360f - decimalPart + initialUprightPosition;
                orinalOrientationClockwise2 = decimalPart - initialUprightPosition;
            }
            // Within 20 degrees either way nothing changes. Otherwise the shorter way picks the
            // control: shrinking gives 1 and growing gives -1, so 220 against 140 gives 1.
            if (Mathf.Min(orinalOrientationClockwise, orinalOrientationClockwise2) > flippingTolerance)
            {
                if (orinalOrientationClockwise < orinalOrientationClockwise2)
                {
                    control = -1f;
                }
                else
                {
                    control = 1f;
                }
            }
        }


        if (jumpViability && !doNotJump)
        {
            // A jump is skipped with chance (skill + 10) in 1000; otherwise it is wanted. Jump
            // is cleared when not viable or not allowed.
            if (UnityEngine.Random.Range(0, 1000) < _aiSkill + 10)
            {
                jump = false;

            }
            else
            {
                jump = true;

            }
        }
        else
        {
            jump = false;
        }
        lastControl = control;
        // On a target change, and on every call that targets a ball, reachedTarget is cleared with
        // a chance of skill in 10, so skill 10 or more always clears it.
        if (lastTarget != currentTarget || (currentTarget == AITarget.BallBack || currentTarget == AITarget.BallFront))
        {
            if (UnityEngine.Random.Range(0, 10) < _aiSkill)
            {
                reachedTarget = false;
            }
        }
        // Within 10 units the target counts as reached with the same chance. Once reached and
        // within 100 units, a Fast car gets control 1 when moving Forward or -1 when moving
        // Backward, and a slower car gets 0.
        if (distance2 < 10f && !reachedTarget)
        {
            if (UnityEngine.Random.Range(0, 10) < _aiSkill)
            {
                reachedTarget = true;
            }
        }
        else if (distance2 < 100f && reachedTarget && UnityEngine.Random.Range(0, 10) < _aiSkill)
        {
            if (currentXSpeed>AIRelativeSpeed.Intermediate)
            {
                if (currentMovementDirection == AIMovementDirection.Forward)
                {
                    control = 1;
                }
                else
                {
                    control = -1;
                }
            }
            else
            {
                control = 0;
            }
        }

        // Not having reached the target while under 20 horizontal speed counts as stuck. stuckTime
        // grows by Time.fixedDeltaTime per call, and jump becomes whether it exceeds 0.5 plus
        // skill/10 in integer division, e.g. 0.5 s for skill 5 and 1.5 s for skill 12.
        if (!reachedTarget && Mathf.Abs(xVelocity)<20f)
        {
            stuckTime += Time.fixedDeltaTime;
            jump = stuckTime > 0.5f + ((_aiSkill / 10));
        }
        else
        {
            stuckTime = 0f;
        }



        lastTarget = currentTarget;

        // The cooldown gates every jump, including stuck jumps.
        if (jumpCD <= 0f && jump)
        {
            OnJump();
            jumpCD = 0.25f;
        }

        // The control is negated here, so a control of -1 (target to the right) becomes a right
        // move.
        this.OnHorizontal(-control);
    }

    /// <summary>
    /// Classifies an item by attack direction. It returns minus the distance when the item is
    /// behind and closer than the current closest behind, the distance when it is in front or level
    /// in x and closer than the closest in front, and 0 otherwise.
    /// </summary>
    protected float SetItemDistance(Vector3 itemPosition, float closestDistanceItemBehind, float closestDistanceItemInFront)
    {
        float distance = Vector3.Distance(selfPosition, itemPosition);
        float result = 0f;
        if (_carToControl.Player == PlayerType.Player1)
        {
            // An item past either goal is marked negative infinity, but a closer check that passes
            // below replaces the mark, so the mark only sticks for items that are also not closer.
            if (itemPosition.x > opponentGoal.x || itemPosition.x < selfGoal.x)
            {
                result = float.NegativeInfinity;
            }
            if (selfPosition.x > itemPosition.x)
            {
                if (closestDistanceItemBehind > distance)
                {
                    result = -distance;
                }
            }
            else if (closestDistanceItemInFront > distance)
            {
                result = distance;
            }
        }
        else
        {
            if (itemPosition.x < opponentGoal.x || itemPosition.x > selfGoal.x)
            {
                result = float.NegativeInfinity;
            }
            if (selfPosition.x < itemPosition.x)
            {
                if (closestDistanceItemBehind > distance)
                {
                    result = -distance;
                }
            }
            else if (closestDistanceItemInFront > distance)
            {
                result = distance;
            }
        }
        return result;
    }



    /// <summary>
    /// True when b is more than five times a; e.g. a of 10 and b of 60 gives a ratio of 6.
    /// </summary>
    protected bool IsALotCloser(float a, float b)
    {
        if (b / a > 5f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// jumpViability is set only when the target is higher than the car and the given distance is
    /// under maxAiJumpDistance.
    /// </summary>
    protected float GetSimplyfiedControl(Vector3 pos, float distance, int player,out bool jumpViability)
    {
        Vector3 carPosition = _carToControl.Body.position;
        float result = 0f;
        if (pos.x > carPosition.x)
        {
            result = -1f;
        }
        else if (pos.x < carPosition.x)
        {
            result = 1f;
        }
        jumpViability = false;
        if (pos.y > carPosition.y && distance < maxAiJumpDistance)
        {
            jumpViability = true;
        }
        return result;

    }
}
