/*
 * Jump skill that spends its own charge on an impulse. On the ground it pushes along fixed
 * directions chosen by the car's rotation state; in the air it aims at a predicted point ahead of
 * the first active ball. Charge refills per second at separate ground and air rates and is clamped
 * to its own maximum.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "JumpSkill", menuName = "Skills/Jump")]
[System.Serializable]
public class JumpSkill : CarSkillBase
{
    [SerializeField] private float _superJumpForce;
    [SerializeField] private float _maxSuperJumpCharge;
    [SerializeField] private float _superJumpChargeCost;
    [SerializeField] private float _superJumpChargeRateAir;
    [SerializeField] private float _superJumpChargeRateGround;

    public override void DoSkill(SkillStateData state)
    {
        Debug.Log("Do jump");

        // Takes the same super-jump cost that CanUseSkill checks.
        state.charge -= ChargeCost(state);
        Vector2 forceDirection = state.car.Body.transform.up;
			

        // Upright on the ground pushes mostly up, adding a quarter sideways only when exactly one
        // of right or left input is held, e.g. right alone gives (0.25, 0.75); upside down pushes
        // down; any other state uses half of the body's up axis.
        if (state.car.FullyOnGround)
        {
            if (state.car.CarCurrentRotationalState == Car.CarRotationalState.Upright)
            {
                forceDirection = Vector2.up;

                forceDirection *= 0.75f;

                if (state.car.MovingRight > 0f ^ state.car.MovingLeft > 0f)
                {
                    if (state.car.MovingRight > 0f)
                    {
                        forceDirection += new Vector2(1f, 0f) * 0.25f;
                    }
                    else
                    {
                        forceDirection += new Vector2(-1f, 0f) * 0.25f;
                    }
                }
            }
            else if (state.car.CarCurrentRotationalState == Car.CarRotationalState.UpsideDown)
            {
                forceDirection = Vector2.down;

                forceDirection *= 0.75f;
            }
            else
            {
                forceDirection = state.car.Body.transform.up * 0.5f;
                
            }
        }
        else
        {
            // In the air the direction is the normalized vector from the car to the lead point;
            // with no balls that point is the world position (0, 1).
            forceDirection = GetTargetBallPosition(state.car,BasicScene.ActiveBalls) - (Vector2)state.car.Body.transform.position;
            forceDirection.Normalize();
        }

        state.car.ApplyForceToWholeCar(forceDirection * _superJumpForce, true, !state.car.FullyOnGround, ForceMode2D.Impulse);
			
		SingletonBase<AudioManager>.Instance.FXPlayOneShot("Rocket_Jump",0.6f,1f,0f,false);
    }
    
    public override float ChargeCost(SkillStateData state) 
    {
	    return _superJumpChargeCost;
    }
    
    public override float MaxCharge(SkillStateData state) 
    {
	    return _maxSuperJumpCharge;
    }

    /// <summary>
    /// Rates are per second and scaled by frame time, so a rate of 10 at 0.02 s adds 0.2; the
    /// result is then kept between 0 and the super-jump maximum.
    /// </summary>
    public override void UpdateCharge(SkillStateData state)
    {
        if (state.car.FullyOnGround)
        {
            state.charge += _superJumpChargeRateGround * Time.deltaTime;
        }
        else
        {
            state.charge += _superJumpChargeRateAir * Time.deltaTime;
        }
        state.charge = Mathf.Clamp(state.charge, 0f, MaxCharge(state));
    }

    public override bool CanUseSkill(SkillStateData state)
    {
        return state.charge > ChargeCost(state);
    }
    private Vector2 GetTargetBallPosition(Car car, System.Collections.Generic.List<Rigidbody2D> possibleTargets)
    {
	    // Only the first ball in the list is targeted.
	    if (possibleTargets != null && possibleTargets.Count > 0)
	    {
		    return CalculateLead(car, possibleTargets[0]);
	    }
	    else
	    {
		    // fallback, if no ball is found
		    return Vector2.up;
	    }
    }

    private Vector2 CalculateLead(Car car,
	    Rigidbody2D target)
    {
	    float producedForce = _superJumpForce; // requisite force

	    float targetDistance = Vector2.Distance(target.position, car.Body.position);
	    // Flight time is distance divided by twice the force, e.g. 200 units and force 50 give 2;
	    // the ball's position is then extrapolated by its velocity over that time.
	    float superjumpTime =
		    targetDistance / (producedForce * 2f); // *2 because we assume this is going to coincide with the forward force

	    float newTargetDistance = Vector2.Distance(target.position + target.velocity * superjumpTime,
		    car.Body.position);

	    Vector2 leadPosition;

	    // When the extrapolated point is closer than the ball is now, it is used as is; otherwise
	    // the lead is pushed 1.5 times further along the ball's velocity.
	    if (targetDistance > newTargetDistance)
	    {
		    leadPosition = target.position + target.velocity * superjumpTime;

	    }
	    else
	    {
		    leadPosition = target.position + target.velocity * superjumpTime * 1.5f;
	    }

	    // if on the ground, do not jump to the upward position, this is used to balance the x axis certainty and y axis uncertainty
	    if (car.CarCurrentRotationalState == Car.CarRotationalState.Upright && car.FullyOnGround &&
	        leadPosition.y < ((Component) car.Body).transform.position.y)
	    {
		    leadPosition.y = ((Component) car.Body).transform.position.y;
	    }

	    // DEBUG
	    DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.DrawTargetMarker, (Vector3)leadPosition);

	    return leadPosition;

    }
}
