/*
 * Gives the ball a computed launch when a car touches it, instead of leaving the bounce to
 * physics. OnCollisionEnter2D sorts the contact into cases: above or below, front, back or middle,
 * and car flipped or not. The per-player angle tables turn that case into a direction, which is
 * blended with a homing vector and applied as one impulse scaled by how recently the car jumped.
 * The cooldown t, shared with FixedUpdate, blocks a second launch for 0.2 s and zeroes
 * AddedVelocity meanwhile. FixedUpdate also applies horizontal damping and quadratic drag each
 * physics step, and goal-frame and ground contacts only play sounds.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 *  A script purely to handle collisions for a volleyball
 */
public class Volleyball : Football
{
	public float ExtraForce = 250;
	[SerializeField] private GameObject PowerEffect;
	[SerializeField] private GameObject ScoreEffect;
	/// <summary>
	/// Spawned score effects in spawn order; HideScoreEffect always removes index 0, the oldest.
	/// </summary>
	private List<GameObject> activeEffect = new List<GameObject>();
	private GameObject activePowerHit;
	/// <summary>
	/// Launch cooldown in seconds: set to 0.2 after each car launch and counted down in
	/// FixedUpdate, and no new launch happens while it is positive.
	/// </summary>
	private float t;

	private int lastPlayer;
	private int samePlayerHits;


	public Volleyball()
    {
		AddedVelocity = Vector2.zero;
    }


	private void FixedUpdate()
	{
		if(t >0)
		{
			t -= Time.fixedDeltaTime;
			if(t > 0)
			{
				AddedVelocity = Vector2.zero;
			}

		}

		// The force is multiplied by mass, so these terms act as accelerations: at vx 100 the
		// damping gives −2 and the drag gives 100·100/1000 = 10 against the motion, −12 in total.
		Vector2 gravanti = Vector2.zero;

		gravanti = _rigidBody2D.velocity; 
		gravanti.y = 0;
		gravanti.x *= -0.02f;

		Vector2 airResistance =  Vector2.zero;

		airResistance.x = _rigidBody2D.velocity.x * (_rigidBody2D.velocity.x / 1000.0f);
		airResistance.y = _rigidBody2D.velocity.y * (_rigidBody2D.velocity.y / 1000.0f);

		// v·v/1000 is never negative, so only a positive component needs its sign flipped to point
		// the drag against the motion.
		if(_rigidBody2D.velocity.x > 0)
		{
			airResistance.x *= -1.0f;
		}
		if(_rigidBody2D.velocity.y > 0)
		{
			airResistance.y *= -1.0f;
		}


		_rigidBody2D.AddForce((AddedVelocity+gravanti+ airResistance) * _rigidBody2D.mass, ForceMode2D.Force);
	}


	protected override void OnCollisionEnter2D(Collision2D collision)
	{
		GameObject collEO = collision.gameObject;
		Rigidbody2D cRigidBody2D=collEO.GetComponent<Rigidbody2D>();
		// Only bodies with a Rigidbody2D are handled; contacts with anything else produce no sound
		// and no launch.
		if(cRigidBody2D == null)
		{
			return;
		}
		CarBehavior carHitBehvaior = collEO.GetComponentInParent<CarBehavior>();
		if(carHitBehvaior == null)
		{
			carHitBehvaior = collEO.transform.parent.GetComponentInParent<CarBehavior>();
		}

		Vector2 prevVelocity = Vector2.zero;
		prevVelocity = _rigidBody2D.velocity;

		// totalForce is the squared relative speed times the combined mass, using the car's
		// totalMass when a car is found: relative speed 100 with combined mass 150 gives
		// 1,500,000, above the kick-sound threshold of 1,000,000.
		Vector2 relativeImpactVelocty = (cRigidBody2D.velocity -  prevVelocity);
	
		float totalImpactVelocty = relativeImpactVelocty.magnitude * relativeImpactVelocty.magnitude;

		float tempMass = cRigidBody2D.mass + _rigidBody2D.mass;
		if(carHitBehvaior != null)
		{
			tempMass = carHitBehvaior.totalMass + _rigidBody2D.mass;
		}
			
		float totalForce = totalImpactVelocty * tempMass;

		float impactForceVolume = GetVolumeFromImpactVelocity(relativeImpactVelocty);

		// Any of these car-part tags, tyres included, leads to the launch logic below.
		if(collEO.CompareTag("Body") || collEO.CompareTag("InvisibleTyre") || collEO.CompareTag("Helmet")
		 || collEO.CompareTag("Part") || collEO.CompareTag("Turret") || collEO.CompareTag("Tyre")
		)
		{
			ShowPowerHit();
			if(_shoeTimer <= 0 && totalForce > 1000000)
			{
				AudioManager.Instance.PlayRandomFXOneShot (new string[]{"Football_Kick1", "Football_Kick2"}, impactForceVolume, 1.0f, 0.0f);
				_shoeTimer = 0.2f;
			}


			float carMag = Mathf.Abs(carHitBehvaior.Body.velocity.y);


			bool ballAboveCar = false;
			bool ballBetweenCarAndTarget = false;

			bool ballHitMidCar = false;
			bool ballHitFrontOfCar = false;
			bool ballHitBackOfCar = false;

			bool carDefending = false;

			bool carIsUpsideDown = false;

			float carBodyAngle = carHitBehvaior.Body.rotation;

			// The rotation is folded into a magnitude below 360, so −200 becomes 200; a value
			// strictly between 90 and 270 counts as upside down.
			carBodyAngle = Mathf.Abs(carBodyAngle % 360);

			if(carBodyAngle > 90 && carBodyAngle < 270 )
			{
				carIsUpsideDown=true;
			}
			else
			{
				carIsUpsideDown=false;
			}

			ballAboveCar = this.transform.position.y > carHitBehvaior.Body.transform.position.y;

			// For player 1 the ball is in front when its x is greater than the car's, and the car
			// is defending on the x < 0 half; player 2 is mirrored.
			if(carHitBehvaior.GetPlayer() == 1)
			{
				ballBetweenCarAndTarget = this.transform.position.x > carHitBehvaior.Body.transform.position.x;

				carDefending = carHitBehvaior.Body.transform.position.x<0.0f;
			}
			else 
			{
				ballBetweenCarAndTarget = this.transform.position.x < carHitBehvaior.Body.transform.position.x;

				carDefending = carHitBehvaior.Body.transform.position.x>0.0f;
			}

			

			if(ballBetweenCarAndTarget)
			{
				ballHitFrontOfCar = true;
				ballHitBackOfCar = false;
			}
			else
			{
				ballHitFrontOfCar = false;
				ballHitBackOfCar = true;
			}

			// A flipped car faces the other way, so front and back swap.
			if(carIsUpsideDown)
			{
				ballHitFrontOfCar = !ballHitFrontOfCar;
				ballHitBackOfCar = !ballHitBackOfCar;
			}

			// This compares distances from x = 0, not raw positions: a ball at x 5 and a car at x
			// −8 are 3 apart.
			float carXdiff = Mathf.Abs( Mathf.Abs(this.transform.position.x) - Mathf.Abs(carHitBehvaior.Body.transform.position.x));



			// Within 10 units is a middle hit; when the car is upright, a back hit up to 15 units
			// away, such as 12, also counts as middle.
			ballHitMidCar = carXdiff < 10.0f;
			if(!carIsUpsideDown && !ballHitMidCar)
			{
				if(carHitBehvaior.GetPlayer() == 1)
				{
					if(ballHitBackOfCar && carXdiff < 15.0f)
					{
						ballHitMidCar=true;
					}
				}
				else
				{
					if(ballHitBackOfCar && carXdiff < 15.0f )
					{
						ballHitMidCar=true;
					}
				}
			}

			Vector2 angleVec = new Vector2(0,1);
			float Angle = 0;
			// The table angle is in the car body's local frame, and TransformDirection rotates it
			// with the body, so 90 points along the body's local up axis whatever its tilt.
			if(carHitBehvaior.GetPlayer() == 1)
			{
				Angle = GetAngleForP1V2( ballAboveCar,  ballBetweenCarAndTarget,  ballHitMidCar,  ballHitFrontOfCar,   ballHitBackOfCar,   carDefending,  carIsUpsideDown);
				float AngFraction = Angle*Mathf.Deg2Rad;
				angleVec = new Vector2(Mathf.Cos(AngFraction), Mathf.Sin(AngFraction));

				angleVec = carHitBehvaior.Body.transform.TransformDirection(angleVec);

			}
			if(carHitBehvaior.GetPlayer() == 2)
			{
				Angle = GetAngleForP2V2( ballAboveCar,  ballBetweenCarAndTarget,  ballHitMidCar,  ballHitFrontOfCar,   ballHitBackOfCar,   carDefending,  carIsUpsideDown);
				float AngFraction = Angle*Mathf.Deg2Rad;
				angleVec = new Vector2(Mathf.Cos(AngFraction), Mathf.Sin(AngFraction));

				angleVec = carHitBehvaior.Body.transform.TransformDirection(angleVec);
			}


			Vector2 forceVolume = new Vector2(0,3);
			forceVolume.x = angleVec.x;
			forceVolume.y = angleVec.y;


			// HitForce is 100000 / (|car vertical speed| × totalMass), clamped to 1, with values
			// under 0.01 set to 0: a car of mass 1000 moving vertically at 200 gives 0.5, and a
			// car with no vertical speed divides by zero to infinity and clamps to 1.
			float HitForce = 100000.0f / (carMag *  carHitBehvaior.totalMass);
			if(HitForce < 0.01f)
			{
				HitForce = 0;
			}

			if(HitForce > 1)
			{
				HitForce = 1;
			}

			if(t <= 0)
			{

				// Only the vertical part is used at first: 200 + 300/|car x| − car y, with |car x|
				// floored at 1; a car at x 30, y 50 gives 200 + 10 − 50 = 160.
				Vector3 homingDir = new Vector3(0,0,0);
				homingDir.y = 150;

				homingDir.x = Mathf.Abs(carHitBehvaior.Body.transform.position.x);
				if(homingDir.x < 1)
				{
					homingDir.x = 1;
				}
				homingDir.y = 200 + 300/homingDir.x - carHitBehvaior.Body.transform.position.y;
				

				homingDir.x = 0;
				// A player 1 car past the middle (x > 0, or x > −10 when above y 150) gets a
				// sideways pull of car x + 50, and beyond x 10 the upward part is dropped; player
				// 2 mirrors this with −50.
				if(carHitBehvaior.GetPlayer() == 1)
				{
					if(	(carHitBehvaior.Body.transform.position.x > -10.0f && carHitBehvaior.Body.transform.position.y > 150.0f) ||
						(carHitBehvaior.Body.transform.position.x > 0.0f))
					{
						homingDir.x = carHitBehvaior.Body.transform.position.x + 50;
						if(carHitBehvaior.Body.transform.position.x > 10.0f)
						{
							homingDir.y = 0;
						}
					}
				}
				else if(carHitBehvaior.GetPlayer() == 2)
				{
					if(	(carHitBehvaior.Body.transform.position.x <  10.0f && carHitBehvaior.Body.transform.position.y > 150.0f) ||
						(carHitBehvaior.Body.transform.position.x < 0.0f))
					{
						homingDir.x = carHitBehvaior.Body.transform.position.x - 50;
						if(carHitBehvaior.Body.transform.position.x < -10.0f)
						{
							homingDir.y = 0;
						}
					}


				}
				// Normalized so that, after the 0.25 weight below, homing can only bend the table
				// direction, not dominate it.
				homingDir.Normalize();


				// Each velocity component is replaced by the signed square root of its size, so
				// (−100, 16) becomes (−10, 4) and little of the old motion survives the impulse.
				bool rigXneg = _rigidBody2D.velocity.x < 0;
				bool rigYneg = _rigidBody2D.velocity.y < 0;
				Vector2 velocityShrink = new Vector2(Mathf.Sqrt(Mathf.Abs(_rigidBody2D.velocity.x)),Mathf.Sqrt(Mathf.Abs(_rigidBody2D.velocity.y)));
				if(rigXneg)
				{
					velocityShrink.x*=-1.0f;
				}
				if(rigYneg)
				{
					velocityShrink.y*=-1.0f;
				}
				_rigidBody2D.velocity = velocityShrink;

				// The direction is renormalized after blending, so force = direction × mass × (1 +
				// 0.75 × HitForce); a HitForce of 1 gives 1.75 × mass.
				forceVolume += ((Vector2)homingDir * 0.25f);

				forceVolume.Normalize();
				Vector2 force = forceVolume * _rigidBody2D.mass + ( (HitForce * 0.75f) * _rigidBody2D.mass*forceVolume);

				// Multiplier from the car's time since its last jump: above 4 s gives 200, above 2
				// s gives 210, and under 0.05 s ramps from 200 to 300. Otherwise it is 90 ×
				// −log2(time/2), so 0.5 s gives 180 and 1 s gives 90.
				float addedForce = carHitBehvaior._timeSinceLastJump;
				if(addedForce > 4.0f)
				{
					addedForce = 200;
				}
				else if(addedForce > 2.0f)
				{
					addedForce = 210.0f;
				}
				else if(addedForce < 0.05f)
			 	{
					addedForce = 200.0f + (100.0f * (addedForce / 0.05f ));
				}
				else
				{
					addedForce = 90 * -Mathf.Log(addedForce/2.0f,2.0f);
				}


				_rigidBody2D.AddForce(force*addedForce ,ForceMode2D.Impulse);

				// Starts the cooldown that FixedUpdate counts down and that gates the next launch.
				t = 0.2f;
			}

		}
		else if(collEO.CompareTag("FootballGoal"))
		{
			// _poleTimer keeps repeated contacts with the goal frame within 0.2 s from replaying
			// the sounds.
			if(_poleTimer <= 0)
			{
				AudioManager.Instance.FXPlayOneShot ("Ylarima",impactForceVolume, 1.0f, 0.0f);
				AudioManager.Instance.PlayRandomFXOneShot (new string[]{"Crowd_Miss_01", "Crowd_Miss_02"}, impactForceVolume, 1.0f, 0.0f);
				_poleTimer = 0.2f;
			}
		}
		//Doesnt show the power hit but does add a sound
		else if(collEO.tag.Equals("Ground"))
		{
			// This needs a much harder impact than a car kick: relative speed 300 with combined
			// mass 2000 gives 180,000,000 and plays.
			if(_groundTimer <= 0 && totalForce > 100000000)
			{
				AudioManager.Instance.PlayRandomFXOneShot (new string[]{"Bigball2_1", "Bigball2_2"}, impactForceVolume, 1.0f, 0.0f);
				_groundTimer = 0.2f;
			}
		}
	}

	/// <summary>
	/// Volume is speed/80 below 50, speed/150 below 100 and speed/200 otherwise, capped at 1;
	/// speeds 40, 90 and 300 give 0.5, 0.6 and 1.
	/// </summary>
	private float GetVolumeFromImpactVelocity(Vector2 impactVelocty)
	{
		float speed = Mathf.Abs(impactVelocty.magnitude);

		float volume;
		if(speed < 50)
		{
			volume = (speed / (80.0f));
		}
		else if(speed < 100)
		{
			volume = (speed / (150.0f));
		}
		else
		{
			volume = (speed / (200.0f));
		}
		if(volume > 1.0f)
		{
			volume = 1.0f;
		}

		return volume;
	}

	/// <summary>
	/// Gives a launch angle in degrees in the car's local frame. A middle hit gives ±90, and other
	/// hits tilt 20 degrees, to ±110 for back hits and ±70 otherwise. Upright, a ball above gets
	/// the positive sign and a ball below the negative one; upside down swaps them. Only
	/// ballAboveCar, ballHitMidCar, ballHitBackOfCar and carIsUpsideDown change the result.
	/// </summary>
	private float GetAngleForP1V2(bool ballAboveCar, bool ballBetweenCarAndTarget,
								bool ballHitMidCar, bool ballHitFrontOfCar, bool ballHitBackOfCar, 
								bool carDefending, bool carIsUpsideDown )
	{
		//Player facing right, 
		float angle = 0;

		if(carIsUpsideDown)
		{
			if(ballAboveCar)
			{
				if(ballHitMidCar)
				{
					angle = -90;
				}
				else if(ballHitBackOfCar)
				{
					angle = -90 - 20;
				}
				else
				{
					angle = -90 + 20;
				}

			}
			else
			{
				if(ballHitMidCar)
				{
					angle = 90;
				}
				else if(ballHitBackOfCar)
				{
					angle = 90 + 20;
				}
				else
				{
					angle = 90 - 20;
				}
			}
		}
		else
		{
			if(ballAboveCar)
			{
				if(ballHitMidCar)
				{
					angle = 90;
				}
				else if(ballHitBackOfCar)
				{
					angle = 90 + 20;
				}
				else
				{
					angle = 90 - 20;
				}
			}
			else
			{
				if(ballHitMidCar)
				{
					angle = -90;
				}
				else if(ballHitBackOfCar)
				{
					angle = -90 - 20;
				}
				else
				{
					angle = -90 + 20;
				}
			}
		}
		return angle;
	}
		
	/// <summary>
	/// Like GetAngleForP1V2, but when the car is upside down and the ball is below it, it also
	/// branches on carDefending, and its offsets range from 0 to 45 degrees instead of a fixed 20.
	/// </summary>
	private float GetAngleForP1(bool ballAboveCar, bool ballBetweenCarAndTarget,
								bool ballHitMidCar, bool ballHitFrontOfCar, bool ballHitBackOfCar, 
								bool carDefending, bool carIsUpsideDown )
	{
		//Player facing right, 
		float angle = 0;

		if(carIsUpsideDown)
		{
			
			if(carDefending)
			{	
				if(ballAboveCar)
				{
					if(ballHitMidCar)
					{	
						angle = -90 - 10;
					}
					else if(ballHitBackOfCar)
					{
						angle = -90 - 45;
					}
					else
					{
						angle = -90;
					}
				}
				else
				{
				
					if(ballHitMidCar)
					{
						angle = 90 + 10;
					}
					else if(ballHitBackOfCar)
					{
						angle = 90 + 45;
					}
					else
					{
						angle = 90;
					}
				}
			}
			else
			{
			
				if(ballAboveCar)
				{
					if(ballHitMidCar)
					{
						angle = -90 - 10;
					}
					else if(ballHitBackOfCar)
					{
						angle = -90 - 45;
					}
					else
					{
						angle = -90;
					}
				}
				else
				{
					if(ballHitMidCar)
					{
						angle = 90 - 10;
					}
					else if(ballHitBackOfCar)
					{
						angle = 90 - 30;
					}
					else
					{
						angle = 90;
					}
				}
			}
		}
		else
		{
			if(ballAboveCar)
			{
				if(ballHitMidCar)
				{
					angle = 90 - 10;
				}
				else if(ballHitBackOfCar)
				{
					angle = 90 + 0;
				}
				else
				{
					angle = 90 - 30;
				}
			}
			else
			{
				if(ballHitMidCar)
				{

					angle = -90 + 10;
				}
				else if(ballHitBackOfCar)
				{
					angle = -90 - 0;
				}
				else
				{
					angle = -90 + 30;
				}
			}
		}
		return angle;
	}




	/// <summary>
	/// Player 2 table. Upright, back hits give 70 or −70 and other off-middle hits give 110 or
	/// −110. Upside down, the branch tests ballHitFrontOfCar instead, giving −100 above and 70
	/// below for front hits.
	/// </summary>
	private float GetAngleForP2V2(bool ballAboveCar, bool ballBetweenCarAndTarget,
								bool ballHitMidCar, bool ballHitFrontOfCar, bool ballHitBackOfCar, 
								bool carDefending, bool carIsUpsideDown )
	{
		//Player facing left, 
		float angle = 0;

		if(carIsUpsideDown)
		{
			if(ballAboveCar)
			{
				if(ballHitMidCar)
				{
					angle = -90;
				}
				else if(ballHitFrontOfCar)
				{
					angle = -90 - 10;
				}
				else
				{
					angle = -90 + 20;
				}

			}
			else
			{
				if(ballHitMidCar)
				{
					angle = 90;
				}
				else if(ballHitFrontOfCar)
				{
					angle = 90 - 20;
				}
				else
				{
					angle = 90 + 20;
				}
			}
		}
		else
		{
			if(ballAboveCar)
			{
				if(ballHitMidCar)
				{
					angle = 90;
				}
				else if(ballHitBackOfCar)
				{
					angle = 90 - 20;
				}
				else
				{
					angle = 90 + 20;
				}
			}
			else
			{
				if(ballHitMidCar)
				{
					angle = -90;
				}
				else if(ballHitBackOfCar)
				{
					angle = -90 + 20;
				}
				else
				{
					angle = -90 - 20;
				}
			}
		}
		return angle;
	}
		
	/// <summary>
	/// Player 2 counterpart of GetAngleForP1, with its own offsets for each defending, above or
	/// below and middle or back case.
	/// </summary>
	private float GetAngleForP2(bool ballAboveCar, bool ballBetweenCarAndTarget,
								bool ballHitMidCar, bool ballHitFrontOfCar, bool ballHitBackOfCar, 
								bool carDefending, bool carIsUpsideDown )
	{
		//Player facing left, 
		float angle = 0;

		if(carIsUpsideDown)
		{
			
			if(carDefending)
			{	
				if(ballAboveCar)
				{
					if(ballHitMidCar)
					{	
						angle = -90 + 10;
					}
					else if(ballHitBackOfCar)
					{
						angle = -90 + 30;
					}
					else
					{
						angle = -90;
					}
				}
				else
				{
					if(ballHitMidCar)
					{
						angle = 90 + 10;
					}
					else if(ballHitBackOfCar)
					{
						angle = 90 + 45;
					}
					else
					{
						angle = 90;
					}
				}
			}
			else
			{
			
				if(ballAboveCar)
				{
					if(ballHitMidCar)
					{
						angle = -90 + 10;
					}
					else if(ballHitBackOfCar)
					{
						angle = -90 -  0;
					}
					else
					{
						angle = -90 + 20;
					}
				}
				else
				{
					if(ballHitMidCar)
					{
						angle = 90 - 10;
					}
					else if(ballHitBackOfCar)
					{
						angle = 90 - 45;
					}
					else
					{
						angle = 90 + 0;
					}
				}
			}
		}
		else
		{
			if(ballAboveCar)
			{
				if(ballHitMidCar)
				{
					angle = 90 + 10;
				}
				else if(ballHitBackOfCar)
				{
					angle = 90 + 0;
				}
				else
				{
					angle = 90  +45;
				}
			}
			else
			{
				if(ballHitMidCar)
				{

					angle = -90 + 10;
				}
				else if(ballHitBackOfCar)
				{
					angle = -90 -  0;
				}
				else
				{
					angle = -90  +45;
				}
			}
		}
		return angle;
	}

	

	

	

	/// <summary>
	/// Each call schedules its own HideScoreEffect, so effects disappear oldest first, each five
	/// seconds after it was spawned.
	/// </summary>
	public void ShowScoreEffect()
	{
		GameObject tempEffect = Instantiate(ScoreEffect);
		tempEffect.transform.position = this.transform.position;
		tempEffect.SetActive(true);
		activeEffect.Add(tempEffect);
		Invoke("HideScoreEffect", 5);
	}

	private void ShowPowerHit()
	{
		
	}

	/// <summary>
	/// Does nothing when the list is empty, so an extra scheduled call is harmless.
	/// </summary>
	private void HideScoreEffect()
	{
		if(activeEffect.Count > 0)
		{
			Destroy(activeEffect[0]);
			activeEffect.RemoveAt(0);
		}
	}

	private void HidePowerHit()
	{
		
	}
}
