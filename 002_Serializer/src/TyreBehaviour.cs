/*
 * Controls one tyre of a car: it stores the drive speed given by SetVelocity and applies it as
 * angular velocity in the next physics step, tracks ground contact through trigger colliders and
 * reports it to the parent CarBehavior, and shows directional dust while grounded. Start caches
 * the tyre's CircleCollider2D radius, its Rigidbody2D and the parent's CarBehavior, which the
 * other methods rely on. Dust appears only after InitTyreDust has created the particle system.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class TyreBehaviour : MonoBehaviour
{
	public WheelJoint2D wheelJoint;
	public PhysicsMaterial2D originalTyreMaterial;

	[HideInInspector]
	public bool collidingWithBoostMat;

	[HideInInspector]
	public ForceJumpMat collidingWithJumpMat;

	[HideInInspector]
	public int boostSteps;

	public bool addWheelJointAutomatically = true;
	public float customSuspensionAngle = 90.0f;
	public bool useCustomSuspensionAngle;

    [HideInInspector]
    public float bonusVelocityFactor = 1.0f;

	protected CarBehavior _carScript;
	protected GameObject _myGameobject;
	protected int _waterLayerMask;
	protected bool _onGround = false;
	protected Transform _transform;
    protected Rigidbody2D _rigidBody2D;
	protected ParticleSystem _particleSystem;
	protected ParticleSystem.EmissionModule _emission;
	protected float _radius;
	protected float _givenVelocity;

	/// <summary>
	/// Ground and goal colliders now touched; the tyre counts as grounded while this list has
	/// entries, so leaving one of two overlapping colliders keeps contact.
	/// </summary>
	protected List<Collider2D> grounds = new List<Collider2D>();
	
	public CarBehavior CarScript
	{
		get
		{
			return _carScript;
		}
	}

	protected virtual void Start()
	{
		_waterLayerMask = LayerMask.NameToLayer("Water");
		_transform = transform;
		_radius = _transform.GetComponent<CircleCollider2D>().radius;
		_carScript = transform.parent.GetComponent<CarBehavior>();
		_myGameobject = gameObject;
        _rigidBody2D = GetComponent<Rigidbody2D>();

		if (useCustomSuspensionAngle && wheelJoint != null)
		{
			var s = wheelJoint.suspension;

			// A mirrored tyre with negative x scale mirrors the angle, e.g. 60 becomes 120, and
			// the field itself keeps the new value.
			if (_transform.localScale.x < 0)
			{
				customSuspensionAngle = 180.0f - customSuspensionAngle;
			}

			s.angle = customSuspensionAngle;
			wheelJoint.suspension = s;
		}
	}

	protected virtual void Update()
	{
		if (_particleSystem != null)
		{
			if (_onGround)
			{
				// Keeps the emitter half a radius below the tyre centre.
				_particleSystem.transform.position = new Vector3(_transform.position.x, _transform.position.y - (_radius * 0.5f));

				// Without an active server the car's input, negated, sets the smoke direction; on
				// the server the stored drive speed does.
				if (!NetworkServer.active)
				{
					HandleTyreSmokeEmission(-_carScript.Input);
				}
				else
				{
					HandleTyreSmokeEmission(_givenVelocity);
				}
			}
			else
			{
				HandleTyreSmokeEmission(0.0f);
			}
		}
	}

	protected virtual void FixedUpdate()
	{
		if( !collidingWithBoostMat )
        {
			// Off a boost mat the bonus falls by 0.02 each physics step down to 1, e.g. 1.5 is
			// back at 1 after 25 steps.
			bonusVelocityFactor -= 0.02f;
			if( bonusVelocityFactor < 1 )
            {
				bonusVelocityFactor = 1;
            }
		}

		HandleVelocity(_givenVelocity);
		// The stored speed is used for one step only, so SetVelocity has to be called again each
		// step to keep driving.
		_givenVelocity = 0;
	}

	protected virtual void OnDestroy()
	{
		if (_particleSystem != null)
			Destroy(_particleSystem.gameObject);
	}

	protected virtual void OnTriggerEnter2D( Collider2D other )
	{
		if( other.gameObject.CompareTag( "Ground" ) || other.gameObject.CompareTag( "FootballGoal" ) )
		{
			// Each collider is stored once so repeated enter events don't add duplicates; the car
			// is still told on every enter.
			if( ! grounds.Contains( other ) )
			{
				grounds.Add( other );
			}

			_carScript.TyreTouchedGround(_myGameobject);
			_onGround = true;
		}
	}
	
	protected virtual void OnTriggerExit2D( Collider2D other )
	{
		if( other.gameObject.CompareTag( "Ground" ) || other.gameObject.CompareTag( "FootballGoal" ) )
		{
			grounds.Remove( other );

			// Contact ends only when the last ground or goal collider has been left.
			if( grounds.Count <= 0 )
			{
				_carScript.TyreLeftGround(_myGameobject);
				_onGround = false;
			}
		}
	}

	public void InitTyreDust(GameObject particleSystem)
	{
		_particleSystem = Instantiate(particleSystem).GetComponent<ParticleSystem>();
		_emission = _particleSystem.emission;
		_emission.enabled = false;

		// Dust scales with the radius over 5, e.g. radius 2.5 halves emission rate, start speed
		// and start size.
		var f = _radius / 5.0f;

		_particleSystem.emissionRate *= f;
		_particleSystem.startSpeed *= f;
		_particleSystem.startSize *= f;
	}

	public void SetVelocity(float velocity)
	{
		// Boost doubles on top of the mat bonus, e.g. input 100 with factor 1.2 gives 240.
		if( _carScript.boosted )
        {
			_givenVelocity = velocity * bonusVelocityFactor * 2.0f;
		}
		else
        {
			_givenVelocity = velocity * bonusVelocityFactor;
		}
	}

    private void HandleVelocity(float velocity)
	{
		// A zero stored speed leaves the angular velocity as it is, so the wheel keeps spinning
		// rather than being stopped.
		if (_givenVelocity == 0f) 
		{
			return;
		}

        _rigidBody2D.angularVelocity = velocity;
	}

	public void BreakJoint()
	{
		// Invisible tyres and football mode keep the tyre attached; otherwise it is removed from
		// the car, retagged as a detached part, given continuous collision detection, and a call
		// is scheduled two seconds later.
		if (!gameObject.CompareTag("InvisibleTyre") && GameManager.Instance.matchSettings.gameMode != Utils.GameMode.Football)
		{
			_carScript.RemoveTyre(this);
	
			gameObject.tag = "DetachedPart";
			GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

			Invoke("ToggleCollisionDetectionMode", 2);
        }
	}

	protected void HandleTyreSmokeEmission(float velocity)
	{
		// Negative speed turns the emitter to one side and positive to the other; zero turns
		// emission off.
		if (velocity < 0.0f)
		{
			_particleSystem.transform.eulerAngles = smokeEmitterLeftRotation;
			_emission.enabled = true;

		}
		else if (velocity > 0.0f)
		{
			_particleSystem.transform.eulerAngles = smokeEmitterRightRotation;
			_emission.enabled = true;
		}
		else
		{
			_emission.enabled = false;
		}
	}

    protected void ToggleCollisionDetectionMode()
    {
        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
    }

	static Vector3 smokeEmitterRightRotation = new Vector3(330f, 90f, 270f);
	static Vector3 smokeEmitterLeftRotation = new Vector3(330f, -90f, 90f);
}
