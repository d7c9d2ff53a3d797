using UnityEngine;

/// <summary>
/// The Secret Soccer car: jumps are charges that refill one at a time while the car stands on all
/// its tyres, and a jump goes along the aim direction, also in the air. The shot charge builds up
/// between jumps and empties on each one.
/// </summary>
public class SecretSoccerCarBehaviour : CarBehavior
{
    public delegate void DoOnGainingJump();
    /// <summary>Raised when a jump charge has refilled (the tyres flash).</summary>
    public event DoOnGainingJump OnGainingJump = delegate { };

    public int maxJumpCharges = 2;
    public float jumpChargeTime = 1f;
    public float shootChargeTime = 2f;

    public int _jumpCharges;
    /// <summary>0 (empty) to 1 (full).</summary>
    public float _shootCharge;

    private float _jumpChargeTimer;

    /// <summary>The way the car faces: its body's up, turned toward the opponent's side.</summary>
    public Vector2 AimDirection
    {
        get
        {
            if (Body == null)
            {
                return Vector2.up;
            }
            Vector2 up = Body.transform.up;
            Vector2 forward = Body.transform.right * Mathf.Sign(transform.localScale.x);
            return (up + forward).normalized;
        }
    }

    public bool IsCarGrounded()
    {
        return TyresOnGround > 0 && GroundAirRatio == 0;
    }

    protected override void Awake()
    {
        base.Awake();
        _jumpCharges = maxJumpCharges;
    }

    protected override void Update()
    {
        _shootCharge = Mathf.Min(1f, _shootCharge + Time.deltaTime / shootChargeTime);

        if (_jumpCharges < maxJumpCharges && IsCarGrounded())
        {
            _jumpChargeTimer += Time.deltaTime;
            if (_jumpChargeTimer >= jumpChargeTime)
            {
                _jumpChargeTimer = 0f;
                _jumpCharges++;
                OnGainingJump();
            }
        }

        base.Update();
    }

    public override void Jump()
    {
        if (_jumpCharges <= 0 || Body == null)
        {
            return;
        }
        _jumpCharges--;
        _jumpChargeTimer = 0f;
        Body.AddForce(AimDirection * jumpForce * (1f + _shootCharge) * Body.mass, ForceMode2D.Impulse);
        _shootCharge = 0f;
        _timeSinceLastJump = 0f;
    }
}
