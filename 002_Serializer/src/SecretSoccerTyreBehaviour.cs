/*
 * Drives one wheel of a soccer car. Ground contact is tracked through trigger colliders. A
 * velocity requested through SetVelocity becomes the wheel's angular velocity in the next physics
 * step and is then cleared. While grounded, the wheel emits directional tyre smoke. BreakJoint
 * detaches the wheel outside Football mode, and the car's OnGainingJump event restarts a flash
 * coroutine.
 */
using Utils;
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;


public class SecretSoccerTyreBehaviour : TyreBehaviour
{
    /*******          HANDLE WHEELS                  *******/
    private SecretSoccerCarBehaviour _sscb;

    /*******          FLASHING                  *******/
    [SerializeField]
    private AnimationCurve _flashEasing;
    [SerializeField]
    private SpriteRenderer _tyreFlash;
    private IEnumerator _flashRoutine = null;
    private float _flashAnimationLength = 0.5f;

    protected override void Start ()
    {
        _waterLayerMask = LayerMask.NameToLayer ("Water");
        _transform = transform;
        _radius = _transform.GetComponent<CircleCollider2D> ().radius;
        _carScript = transform.parent.GetComponent<CarBehavior> ();
        _sscb = GetComponentInParent<SecretSoccerCarBehaviour> ();
        _myGameobject = gameObject;
        _rigidBody2D = GetComponent<Rigidbody2D> ();
        // A mirrored wheel (negative x scale) reflects the suspension angle, e.g. 60 becomes 120.
        if (useCustomSuspensionAngle && wheelJoint != null)
        {
            JointSuspension2D suspension = wheelJoint.suspension;
            if (_transform.localScale.x < 0)
            {
                customSuspensionAngle = 180 - customSuspensionAngle;
            }
            suspension.angle = customSuspensionAngle;
            wheelJoint.suspension = suspension;
        }

        SecretSoccerCarBehaviour carBehaviour = GetComponentInParent<SecretSoccerCarBehaviour>();

        carBehaviour.OnGainingJump += OnGainingJump;
    }

    protected override void Update ()
    {
        if (_particleSystem != null)
        {
            if (_onGround)
            {
                _particleSystem.transform.position = new Vector3 (_transform.position.x, _transform.position.y - _radius * 0.5f);
                if (!NetworkServer.active)
                {
                    // Without an active network server, smoke follows the negated car input; with
                    // one, it follows the velocity last set through SetVelocity.
                    HandleTyreSmokeEmission (-_carScript.Input);
                }
                else
                {
                    HandleTyreSmokeEmission (_givenVelocity);
                }
            }
            else
            {
                HandleTyreSmokeEmission (0);
            }
        }
    }

    protected override void FixedUpdate()
    {
        if (!collidingWithBoostMat)
        {
            // Off boost material the bonus factor decays by 0.02 per physics step down to a floor
            // of 1; e.g. 1.1 reaches 1 after five steps.
            bonusVelocityFactor -= 0.02f;

            if (bonusVelocityFactor < 1)
            {
                bonusVelocityFactor = 1;
            }
        }

        // When no velocity was requested this step, HandleVelocity returns early and the wheel
        // keeps its current angular velocity.
        HandleVelocity (_givenVelocity);
        _givenVelocity = 0;

        // If this tyre is airborne while the car reports being grounded, a large downward force
        // pulls it back down.
        if (!_onGround && _sscb.IsCarGrounded())
        {
            _rigidBody2D.AddForce(250000 * -Vector2.up);
        }
    }

    private void OnDestroy ()
    {
        if (_particleSystem != null)
        {
            Destroy (_particleSystem.gameObject);
        }
    }

    private void OnTriggerEnter2D (Collider2D other)
    {
        if (other.gameObject.CompareTag ("Ground") || other.gameObject.CompareTag("FootballGoal"))
        {
            // Colliders named with "launcher" never count as ground; the grounds list avoids
            // duplicates, so contact is lost only when the last ground collider exits.
            if (!other.gameObject.name.Contains ("launcher"))
            {
                if (!grounds.Contains (other))
                {
                    grounds.Add (other);
                }
                _carScript.TyreTouchedGround (_myGameobject);
                _onGround = true;
            }
        }
    }

    private void OnTriggerExit2D (Collider2D other)
    {
        if (other.gameObject.CompareTag ("Ground") || other.gameObject.CompareTag("FootballGoal"))
        {
            if (!other.gameObject.name.Contains ("launcher"))
            {
                grounds.Remove (other);
                if (grounds.Count <= 0)
                {
                    _carScript.TyreLeftGround (_myGameobject);
                    _onGround = false;
                }
            }
        }
    }

    public void InitTyreDust (GameObject particleSystem)
    {
        _particleSystem = (GameObject.Instantiate (particleSystem) as GameObject).GetComponent<ParticleSystem> ();
        _emission = _particleSystem.emission;
        _emission.enabled = false;
        // Dust rate, speed and size scale with the collider radius; a radius of 2.5 halves them.
        float dustScale = _radius / 5f;
        _particleSystem.emissionRate *= dustScale;
        _particleSystem.startSpeed *= dustScale;
        _particleSystem.startSize *= dustScale;
    }

    public void SetVelocity (float velocity)
    {
        if (_carScript.boosted)
        {
            // A boosted car doubles the request on top of the bonus factor, e.g. 100 with factor
            // 1.2 becomes 240.
            _givenVelocity = velocity * bonusVelocityFactor * 2;
        }
        else
        {
            _givenVelocity = velocity * bonusVelocityFactor;
        }
    }

    private void HandleVelocity (float velocity)
    {
        if (_givenVelocity == 0)
        {
            return;
        }

        _rigidBody2D.angularVelocity = velocity;
    }

    public void BreakJoint ()
    {
        // Tyres tagged InvisibleTyre never detach, and no tyre detaches in Football mode.
        if (!gameObject.CompareTag ("InvisibleTyre") && SingletonBase<GameManager>.Instance.matchSettings.gameMode != GameMode.Football)
        {
            _carScript.RemoveTyre (this);
            gameObject.tag = "DetachedPart";
            GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            Invoke ("ToggleCollisionDetectionMode", 2f);
        }
    }

    private static Vector3  smokeEmitterRightRotation = new Vector3(330, 90, 270);
        private static Vector3 smokeEmitterLeftRotation = new Vector3(330, -90, 90);

    private void HandleTyreSmokeEmission (float velocity)
    {
        // Negative velocity uses the left emitter rotation, positive the right, and zero turns
        // emission off.
        if (velocity < 0)
        {
            _particleSystem.transform.eulerAngles = smokeEmitterLeftRotation;
            _emission.enabled = true;
        }
        else if (velocity > 0)
        {
            _particleSystem.transform.eulerAngles = smokeEmitterRightRotation;
            _emission.enabled = true;
        }
        else
        {
            _emission.enabled = false;
        }
    }

    private void ToggleCollisionDetectionMode ()
    {
        GetComponent<Rigidbody2D> ().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
    }

    private void OnGainingJump()
    {
        // Any running flash is stopped first, so at most one flash coroutine runs at a time.
        if (_flashRoutine != null)
        {
            StopCoroutine(_flashRoutine);
        }

        _flashRoutine = TyreFlashRoutine();
        StartCoroutine(_flashRoutine);
    }

    private IEnumerator TyreFlashRoutine()
    {
        yield return null;
    }
}
