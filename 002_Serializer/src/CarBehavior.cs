using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The car of the older match stack (scene "Game"), on the root of a car prefab under
/// Resources/Cars: its catalogue data (id, names, theme, upgrade ranges) and its driving. The body,
/// helmet and tyres are children of the root. A car with a controller is driven by it; otherwise
/// by its player's on-screen controls (GameUI's virtual axes).
/// </summary>
public class CarBehavior : MonoBehaviour
{
    #region Catalogue

    public int id;
    public string nameKey = string.Empty;
    public string localizationKey = string.Empty;
    public Utils.LevelTheme theme;
    public Utils.UnlockedBy unlockedBy;
    /// <summary>Rough weight class; the AI chases a bigger opponent differently.</summary>
    public int size = 1;

    #endregion

    #region Upgrades

    public int maxDensityLevel = 10;
    public int maxVelocityLevel = 10;
    public int maxHandlingLevel = 10;
    public float minDensity = 1f;
    public float maxDensity = 2f;
    public float minVelocity = 800f;
    public float maxVelocity = 1200f;
    public float minAirTorque = 1000f;
    public float maxAirTorque = 2000f;

    #endregion

    #region AI tuning

    public float VolleyballOffset;
    public float DistanceToStartStall = 20f;
    public float VelocityDistanceRatioToStall = 1f;
    public float VelocityToStartStall = 20f;

    #endregion

    public Rigidbody2D Body;
    public Rigidbody2D Helmet;
    public float jumpForce = 2000f;
    public float boostDuration = 3f;

    /// <summary>The input this step, -1 (left) to 1 (right).</summary>
    public float Input { get; private set; }
    public bool boosted;
    /// <summary>The mass of every body of the car together.</summary>
    public float totalMass;
    /// <summary>Seconds since the last jump; a volleyball hit soon after a jump goes further.</summary>
    public float _timeSinceLastJump = 10f;
    public SportsCustomOutfit CurrentOutfit { get; set; }

    /// <summary>The AI (or other) controller; null for a player's own car.</summary>
    public ICarController controller;
    /// <summary>The network player owning this car in a LAN match; null offline.</summary>
    public Multiplayer networkOwner;

    protected int _player = 1;
    protected List<TyreBehaviour> _tyres = new List<TyreBehaviour>();
    protected List<GameObject> _tyresOnGround = new List<GameObject>();
    protected float _velocity;
    protected float _airTorque;
    protected bool _jumpAvailable;
    private float _boostTimer;
    private GameUI _ui;

    public int TyresOnGround
    {
        get { return _tyresOnGround.Count; }
    }

    /// <summary>How many tyres are off the ground; 1 or more means the car is partly in the air.</summary>
    public int GroundAirRatio
    {
        get { return _tyres.Count - _tyresOnGround.Count; }
    }

    protected virtual void Awake()
    {
        foreach (Transform child in transform)
        {
            if (Body == null && child.CompareTag("Body"))
            {
                Body = child.GetComponent<Rigidbody2D>();
            }
            else if (Helmet == null && child.CompareTag("Helmet"))
            {
                Helmet = child.GetComponent<Rigidbody2D>();
            }
        }
        _tyres.AddRange(GetComponentsInChildren<TyreBehaviour>());
        _velocity = minVelocity;
        _airTorque = minAirTorque;
        UpdateTotalMass();
    }

    /// <summary>
    /// Sets the owner and the upgrade levels (1 to the max of each); the density scales the mass of
    /// the body.
    /// </summary>
    public void Init(int player, ICarController carController, int densityLevel, int velocityLevel, int handlingLevel)
    {
        _player = player;
        controller = carController;
        if (Body != null)
        {
            Body.mass *= GetCurrentDensityValue(densityLevel);
        }
        _velocity = GetCurrentVelocityValue(velocityLevel);
        _airTorque = GetCurrentAirTorqueValue(handlingLevel);
        UpdateTotalMass();
    }

    public int GetPlayer()
    {
        return _player;
    }

    public void SetPlayer(int player)
    {
        _player = player;
    }

    public float GetCurrentDensityValue(int level)
    {
        return LevelValue(minDensity, maxDensity, level, maxDensityLevel);
    }

    public float GetCurrentVelocityValue(int level)
    {
        return LevelValue(minVelocity, maxVelocity, level, maxVelocityLevel);
    }

    public float GetCurrentAirTorqueValue(int level)
    {
        return LevelValue(minAirTorque, maxAirTorque, level, maxHandlingLevel);
    }

    /// <summary>Level 1 gives the minimum, the max level the maximum, evenly in between.</summary>
    private static float LevelValue(float min, float max, int level, int maxLevel)
    {
        if (maxLevel <= 1)
        {
            return max;
        }
        return Mathf.Lerp(min, max, (level - 1) / (float)(maxLevel - 1));
    }

    public bool IsOnGround()
    {
        return _tyresOnGround.Count > 0;
    }

    public void TyreTouchedGround(GameObject tyre)
    {
        if (!_tyresOnGround.Contains(tyre))
        {
            _tyresOnGround.Add(tyre);
        }
    }

    public void TyreLeftGround(GameObject tyre)
    {
        _tyresOnGround.Remove(tyre);
    }

    /// <summary>The helmet was hit (its HelmetBehaviour tells): the match scene decides the round.</summary>
    public void HelmetHit(GameObject helmet)
    {
        FindObjectOfType<BaseScene>().HelmetHit(helmet);
    }

    /// <summary>A broken-off tyre no longer drives or counts as grounded.</summary>
    public void RemoveTyre(TyreBehaviour tyre)
    {
        _tyres.Remove(tyre);
        _tyresOnGround.Remove(tyre.gameObject);
        if (tyre.wheelJoint != null)
        {
            tyre.wheelJoint.enabled = false;
        }
        UpdateTotalMass();
    }

    /// <summary>Doubles the tyres' speed for boostDuration seconds.</summary>
    public void Boost()
    {
        boosted = true;
        _boostTimer = boostDuration;
    }

    /// <summary>Grants one jump even off the ground (a bumper's kick).</summary>
    public void CanJump()
    {
        _jumpAvailable = true;
    }

    protected virtual void Update()
    {
        _timeSinceLastJump += Time.deltaTime;
        if (boosted)
        {
            _boostTimer -= Time.deltaTime;
            if (_boostTimer <= 0f)
            {
                boosted = false;
            }
        }

        if (!HasControl())
        {
            return;
        }
        float jump = controller != null ? controller.GetJump(Ui) : (CrossPlatformInputManager.GetButtonDown(JumpButtonName) ? 1f : 0f);
        if (jump > 0f)
        {
            Jump();
        }
    }

    protected virtual void FixedUpdate()
    {
        Input = HasControl() ? Mathf.Clamp(controller != null ? controller.GetControl() : CrossPlatformInputManager.GetAxis(HorizontalAxisName), -1f, 1f) : 0f;

        // A right input turns the wheels clockwise (negative angular velocity); in the air it
        // tilts the car back the other way.
        foreach (TyreBehaviour tyre in _tyres)
        {
            tyre.SetVelocity(-Input * _velocity);
        }
        if (!IsOnGround() && Body != null)
        {
            Body.AddTorque(-Input * _airTorque);
        }
    }

    /// <summary>
    /// A car of a turret shoots instead of jumping. Jumping needs ground (or a granted jump); a
    /// tyre on a jump mat adds the mat's force.
    /// </summary>
    public virtual void Jump()
    {
        TurretBehaviour turret = GetComponentInChildren<TurretBehaviour>();
        if (turret != null)
        {
            turret.Shoot();
            return;
        }
        if (Body == null || (!IsOnGround() && !_jumpAvailable))
        {
            return;
        }
        float force = jumpForce;
        foreach (TyreBehaviour tyre in _tyres)
        {
            if (tyre.collidingWithJumpMat != null)
            {
                force += tyre.collidingWithJumpMat.jumpForce;
                break;
            }
        }
        Body.AddForce((Vector2)Body.transform.up * force * Body.mass, ForceMode2D.Impulse);
        _jumpAvailable = false;
        _timeSinceLastJump = 0f;
    }

    /// <summary>Offline every car plays; in a LAN match only the local player's car takes input.</summary>
    private bool HasControl()
    {
        if (controller != null)
        {
            return controller.ControlsOn;
        }
        return networkOwner == null || networkOwner.isLocalPlayer;
    }

    private GameUI Ui
    {
        get
        {
            if (_ui == null)
            {
                _ui = FindObjectOfType<GameUI>();
            }
            return _ui;
        }
    }

    private string HorizontalAxisName
    {
        get { return _player == 2 && networkOwner == null ? GameUI.P2HorizontalVirtualAxisName : GameUI.P1HorizontalVirtualAxisName; }
    }

    private string JumpButtonName
    {
        get { return _player == 2 && networkOwner == null ? GameUI.P2JumpVirtualButtonName : GameUI.P1JumpVirtualButtonName; }
    }

    private void UpdateTotalMass()
    {
        totalMass = 0f;
        foreach (Rigidbody2D body in GetComponentsInChildren<Rigidbody2D>())
        {
            totalMass += body.mass;
        }
    }
}
