/*
 * Drives a two-dimensional physics car in a soccer-style game and tracks its jump and power-shot
 * charges. Init builds the angle-to-state table, gathers every child Rigidbody2D with its summed
 * mass, and hooks OnUpdate plus the per-player enable, disable and reset events. Each OnUpdate
 * sorts the body rotation into a CarRotationalState, remaps which trigger areas face the world
 * front, back, top, bottom and middle, reads tyre ground contact, ticks cooldowns and refills both
 * charges. FixedUpdate turns the flags set by MoveLeft, MoveRight and Jump into torque, pressure
 * forces, tyre spin and jump impulses, using the state from the latest OnUpdate. Ball contacts are
 * sorted when a collision ends, queued as power shots or flips, and applied in that same
 * OnCollisionExit2D call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using CalbeDex;
using DorveVel;
using UnityEngine.EventSystems;

/// <summary>
/// Registered with DDSportsEventManager as an observer through ILorvaRelObserver. EventHappened
/// receives only the six per-player events added in SubscribeToLorvaRels.
/// </summary>
public class Car : MonoBehaviour, ILorvaRelObserver
{
    [SerializeField] [Header("Data")] 
    private CarData _carData;
    [SerializeField] private SuperSoccerCarData _superSoccerCarData;
    public SuperSoccerCarData SuperSoccerCarData { get { return _superSoccerCarData; } }
    
    [SerializeField] private CarSkinAnchors _skinAnchors;
    
    [SerializeField] [Header("Car player data")] private bool _isPlayer;
    [SerializeField] private PlayerType _player;
    [SerializeField] private TournamentPlayerType _playerType;
    [SerializeField] private bool _faceRight = true;
    /// <summary>
    /// The setter lets outside code mark the car as player-controlled; nothing in this class reads
    /// the flag.
    /// </summary>
    public bool IsPlayer { get => _isPlayer; set => _isPlayer = value; }
    /// <summary>
    /// Chooses the P1 or P2 event names in SubscribeToLorvaRels and EventHappened: 0 selects P1 and
    /// any other value selects P2. It is also passed to every static event this class raises.
    /// </summary>
    public PlayerType Player => _player;
    public Rigidbody2D Body => _body;
    
    [Header("Car Parts")] 
    [SerializeField] private List<PracticeTyreBehaviour> _rightTyres;
    [SerializeField] private List<PracticeTyreBehaviour> _leftTyres;
    [SerializeField] private Rigidbody2D _body;
    /// <summary>
    /// Contact sensor separate from the tyres. Its OnGround flag, copied into helperOnGround, picks
    /// the stronger body torque when no tyre touches the ground.
    /// </summary>
    [SerializeField] private GroundHelper _groundHelper;
    /// <summary>
    /// Points that receive the downward pressure forces in FixedUpdate, one per side, so that a
    /// single side can be pushed while the car is tilted.
    /// </summary>
    [SerializeField] private Rigidbody2D _rightPressurePoint;
    [SerializeField] private Rigidbody2D _leftPressurePoint;
    
    /// <summary>
    /// Input latches. 1 means held, -1 means released, and 0 means never pressed. Code tests them
    /// with &gt; 0 and &lt; 0, so the starting 0 counts as neither held nor released.
    /// </summary>
    private float moveRight;
    private float moveLeft;
    /// <summary>
    /// Set by Jump and consumed by the next FixedUpdate, so a jump request waits for the physics
    /// step.
    /// </summary>
    private bool jump;
    private float jumpTimer;

    /// <summary>
    /// Turned on and off by the per-player events. When off, UpdateCarJump and UpdateCarPowerCharge
    /// empty the matching charge on the next update.
    /// </summary>
    private bool _jumpEnabled = true;
    private bool _gainSuperShotEnabled = true;
    
    [Serializable]
    private class CarRotationalAngles
    {
        public CarRotationalState RotationalState;
        public float MinAngle;
        public float MaxAngle;

        /// <summary>
        /// The maximum comes before the minimum in the parameters, the reverse of the field order.
        /// </summary>
        public CarRotationalAngles(CarRotationalState state, float maxAngle, float minAngle)
        {
            RotationalState = state;
            MinAngle = minAngle;
            MaxAngle = maxAngle;
        }
    }
    
    /// <summary>
    /// Rotation bands checked in OnUpdate with strict inequalities, so an angle exactly on a bound
    /// matches no band. If bands overlap, the last matching entry in the list wins.
    /// </summary>
    [SerializeField] private List<CarRotationalAngles> _rotationalAngleses;

    [Serializable]
    public enum CarRotationalState
    {
        Unknown,
        Upright,
        TiltedCW,
        TiltedCCW,
        UpsideDown
    }

    [Serializable]
    private enum CarTriggerAreas
    {
        TopBack,
        TopMiddle,
        TopFront,
        MiddleBack,
        MiddleMiddle,
        MiddleFront,
        BottomBack,
        BottomMiddle,
        BottomFront,
    }

    [Serializable]
    private class TriggerArea
    {
        public CarTriggerBehaviour TriggerAreaBehaviour;
        public CarTriggerAreas Area;
    }

    /// <summary>
    /// Each Area should appear at most once in this list, because CheckCollisions adds the
    /// colliding areas to a Dictionary and Add throws on a repeated key.
    /// </summary>
    [SerializeField] private List<TriggerArea> _triggerAreas;
    
    [Header("Car State Data for Debugging")]
    [SerializeField] [ReadOnlyInInspector] private float _bodyRotation;
    [SerializeField] [ReadOnlyInInspector] private CarRotationalState _carRotationalState = CarRotationalState.Upright;
    [SerializeField] [ReadOnlyInInspector] private bool fullyInAir;
    [SerializeField] [ReadOnlyInInspector] private bool fullyOnGround;
    [SerializeField] [ReadOnlyInInspector] private bool partlyInAir;
    [SerializeField] [ReadOnlyInInspector] private bool leftTyresOnGround;
    [SerializeField] [ReadOnlyInInspector] private bool rightTyresOnGround;
    [SerializeField] [ReadOnlyInInspector] private bool helperOnGround;
    /// <summary>
    /// Every Rigidbody2D under this object, including one on the object itself. These are the
    /// bodies that ApplyForceToWholeCar and ResetActingForces act on.
    /// </summary>
    [SerializeField] [ReadOnlyInInspector] private List<Rigidbody2D> listOfConnectedRigidbodies;
    /// <summary>
    /// Sum of the masses above, built in Init. It scales the pressure forces so they stay
    /// proportional to the car's weight.
    /// </summary>
    [SerializeField] [ReadOnlyInInspector] private float totalMass;
    [SerializeField] [ReadOnlyInInspector] private bool pressLeft;
    [SerializeField] [ReadOnlyInInspector] private bool pressRight;

    /// <summary>
    /// Another name for the partlyInAir field: reading or writing it reads or writes that same
    /// flag.
    /// </summary>
    private bool partlyOnGround { get => partlyInAir; set => partlyInAir = value; }

    public CarRotationalState CarCurrentRotationalState => _carRotationalState;
    public bool FullyInAir => fullyInAir;
    public bool FullyOnGround => fullyOnGround;
    public bool PartlyInAir => partlyInAir;
    /// <summary>
    /// 1 while the direction is held, -1 once released (0 before the first press).
    /// </summary>
    public float MovingRight => moveRight;
    public float MovingLeft => moveLeft;

    /// <summary>
    /// The horizontal input last given to the car (-1 left, 0 none, 1 right), as the AI sets it.
    /// </summary>
    public float H { get; set; }

    private bool noPreviousMovement;

    /// <summary>
    /// Seconds during which the same ball cannot be queued for another flip or shot. UpdateTimers
    /// takes one frame's deltaTime off each entry, so at ordinary frame rates an entry is gone
    /// after one OnUpdate.
    /// </summary>
    private float flipCooldown = 0.005f;
    private float shootCooldown = 0.005f;

    /// <summary>
    /// Jump charge fills in UpdateCarJump and up to MaxSuperJumpCharge. FixedUpdate spends
    /// SuperJumpChargeCost per jump, and the ResetJump event sets it to zero.
    /// </summary>
    private float currentSuperJumpCharge;
    /// <summary>
    /// Shot charge fills in UpdateCarPowerCharge and up to MaxSuperShotCharge. It only returns to
    /// zero through the ResetPowerShot event or when gaining is disabled, not when a shot is fired.
    /// </summary>
    private float currentSuperShotCharge;

    [SerializeField] [Header("Skills")] private CarSkillBase _skill2;
    private SkillStateData _skill2Data;

    /// <summary>
    /// Skill 2 is the power shot; its state carries this car's own super-shot charge.
    /// </summary>
    public ICarSkill Skill2 => _skill2;
    /// <summary>
    /// Created lazily and reused across reads, so callers holding the object see it refreshed on
    /// each read of this property.
    /// </summary>
    public SkillStateData Skill2Data
    {
        get
        {
            if (_skill2Data == null)
            {
                _skill2Data = new SkillStateData { car = this };
            }
            _skill2Data.enabled = _gainSuperShotEnabled;
            _skill2Data.charge = currentSuperShotCharge;
            return _skill2Data;
        }
    }

    /// <summary>
    /// Shots and flips queued by PowerShot and FlipObject during CheckCollisions, then applied and
    /// cleared in OnCollisionExit2D.
    /// </summary>
    private List<KeyValuePair<Rigidbody2D, Vector2>> ObjectsToFlip = new List<KeyValuePair<Rigidbody2D, Vector2>>();
    private List<KeyValuePair<Rigidbody2D, Vector2>> ObjectsToShoot = new List<KeyValuePair<Rigidbody2D, Vector2>>();

    /// <summary>
    /// Per-ball cooldowns that stop the same Rigidbody2D from being queued again until its time
    /// runs out; UpdateTimers decrements them.
    /// </summary>
    private List<KeyValuePair<Rigidbody2D, float>> FlipCooldowns = new List<KeyValuePair<Rigidbody2D, float>>();
    private List<KeyValuePair<Rigidbody2D, float>> ShootCooldowns = new List<KeyValuePair<Rigidbody2D, float>>();

    public delegate void DoOnCarEvent(Car sender, PlayerType playerType);
    public delegate void DoOnCarFloatEvent(Car sender, PlayerType playerType, float value);

    /// <summary>
    /// These events are static, so they carry reports from every car. Handlers tell the cars apart
    /// by the sender and playerType arguments. The empty delegate initialisers keep them non-null
    /// even with no subscribers.
    /// </summary>
    public static event DoOnCarFloatEvent OnPowerShotChanged = delegate { };
    public static event DoOnCarFloatEvent OnJumpValueChanged = delegate { };
    public static event DoOnCarEvent OnJump = delegate { };
    public static event DoOnCarEvent OnPowerShot = delegate { };
    public static event DoOnCarEvent OnJumpAvailable = delegate { };
    public static event DoOnCarEvent OnPowerShotAvailable = delegate { };

    /// <summary>
    /// Trigger areas grouped by the side they face when the car is upright. OnUpdate reassigns
    /// these four sets to other world directions when the car rotates.
    /// </summary>
    private List<CarTriggerAreas> WorldFrontTriggersUpright =
        new List<CarTriggerAreas>
        {
            CarTriggerAreas.BottomFront,
            CarTriggerAreas.MiddleFront,
            CarTriggerAreas.TopFront,
        };

    private List<CarTriggerAreas> WorldBottomTriggersUpright =
        new List<CarTriggerAreas>
        {
            CarTriggerAreas.BottomFront,
            CarTriggerAreas.BottomBack,
            CarTriggerAreas.BottomMiddle,
        };

    private List<CarTriggerAreas> WorldBackTriggersUpright =
        new List<CarTriggerAreas>
        {
            CarTriggerAreas.BottomBack,
            CarTriggerAreas.MiddleBack,
            CarTriggerAreas.TopBack,
        };

    private List<CarTriggerAreas> WorldTopTriggersUpright =
        new List<CarTriggerAreas>
        {
            CarTriggerAreas.TopBack,
            CarTriggerAreas.TopFront,
            CarTriggerAreas.TopMiddle,
        };

    /// <summary>
    /// The groups in effect for the current rotation. They are shown in the inspector and read by
    /// CheckCollisions and the debug colouring. In every rotated state they hold the same list
    /// instances as the upright sets.
    /// </summary>
    [SerializeField]
    [ReadOnlyInInspector]
    private List<CarTriggerAreas> WorldFrontTriggers = new List<CarTriggerAreas>();
    [SerializeField]
    [ReadOnlyInInspector]
    private List<CarTriggerAreas> WorldBackTriggers = new List<CarTriggerAreas>();
    [SerializeField]
    [ReadOnlyInInspector]
    private List<CarTriggerAreas> WorldTopTriggers = new List<CarTriggerAreas>();
    [SerializeField]
    [ReadOnlyInInspector]
    private List<CarTriggerAreas> WorldBottomTriggers = new List<CarTriggerAreas>();
    [SerializeField]
    [ReadOnlyInInspector]
    private List<CarTriggerAreas> WorldMiddleTriggers = new List<CarTriggerAreas>();

    private SportsCustomOutfit _outfit;
    private bool _tyreCollidersOn = true;
    
    /// <summary>
    /// Stores the outfit and hands the skin anchors to SkinManager, which applies the look.
    /// </summary>
    public void LoadOutfit(SportsCustomOutfit outfit)
    {
        _outfit = outfit;
        SkinManager.Instance.LoadOutfit(outfit, _skinAnchors);
    }
    
    /// <summary>
    /// Must run before the car works: it is the only place that subscribes OnUpdate and the game
    /// events. Since OnDisable removes both, re-enabling the object also needs another Init.
    /// </summary>
    public void Init()
    {
        // Default bands used only when none were assigned in the inspector. Upright covers 0–80
        // and 280–360, TiltedCCW 80–120, UpsideDown 120–240 and TiltedCW 240–280, all as open
        // intervals.
        if (_rotationalAngleses == null)
        {
            _rotationalAngleses = new List<CarRotationalAngles>();
            // The constructor takes (state, maxAngle, minAngle). These defaults therefore pass the
            // upper bound first and the lower bound second.
            _rotationalAngleses.Add(new CarRotationalAngles(CarRotationalState.Upright, 80, 0));
            _rotationalAngleses.Add(new CarRotationalAngles(CarRotationalState.TiltedCCW, 120, 80));
            _rotationalAngleses.Add(new CarRotationalAngles(CarRotationalState.UpsideDown, 240, 120));
            _rotationalAngleses.Add(new CarRotationalAngles(CarRotationalState.TiltedCW, 280, 240));
            _rotationalAngleses.Add(new CarRotationalAngles(CarRotationalState.Upright, 360, 280));
        }
        
        listOfConnectedRigidbodies = new List<Rigidbody2D>();
        // GetComponentsInChildren includes components on this GameObject itself, so the root body
        // is counted as well.
        foreach (var connectedRigidbody in GetComponentsInChildren<Rigidbody2D>())
        {
            listOfConnectedRigidbodies.Add(connectedRigidbody);    
        }
        foreach (var rigidbodyWithMass in listOfConnectedRigidbodies)
        {
            // totalMass is added to here and not reset first.
            totalMass += rigidbodyWithMass.mass;
        }

        SubscribeToUpdateEvents(true);
        SubscribeToLorvaRels(true);
    }

    /// <summary>
    /// Removes both subscriptions so a disabled or destroyed car receives no more updates or game
    /// events.
    /// </summary>
    private void OnDisable()
    {
        SubscribeToUpdateEvents(false);
        SubscribeToLorvaRels(false);
    }

    private void SubscribeToUpdateEvents(bool subscribe)
    {
        // Removing a handler first means repeated subscribe calls leave a single registration;
        // removing one that was never added does nothing.
        UpdateManager.OnUpdate -= OnUpdate;
        
        if (subscribe)
        {
            UpdateManager.OnUpdate += OnUpdate;
        }
    }

    private void SubscribeToLorvaRels(bool subscribe)
    {
        // Picks the event names for this car's player slot, so a P1 car reacts only to P1 events
        // and any other car only to P2 events.
        DDSportsGameplayEvents EnableCarJump =
            (_player == 0)
            ? DDSportsGameplayEvents.EnableJumpP1
            : DDSportsGameplayEvents.EnableJumpP2;
        DDSportsGameplayEvents DisableCarJump =
            (_player == 0)
                ? DDSportsGameplayEvents.DisableJumpP1
                : DDSportsGameplayEvents.DisableJumpP2;
        DDSportsGameplayEvents EnableSuperShot =
            (_player == 0)
                ? DDSportsGameplayEvents.EnableSuperShotP1
                : DDSportsGameplayEvents.EnableSuperShotP2;
        DDSportsGameplayEvents DisableSuperShot =
            (_player == 0)
                ? DDSportsGameplayEvents.DisableSuperShotP1
                : DDSportsGameplayEvents.DisableSuperShotP2;
        DDSportsGameplayEvents DoDoPowerShot =
            (_player == 0)
                ? DDSportsGameplayEvents.ResetPowerShotP1
                : DDSportsGameplayEvents.ResetPowerShotP2;
        DDSportsGameplayEvents DoCarJump =
            (_player == 0)
                ? DDSportsGameplayEvents.ResetJumpP1
                : DDSportsGameplayEvents.ResetJumpP2;
        
        if (subscribe)
        {
            DDSportsEventManager.AddObserver(this, EnableCarJump);
            DDSportsEventManager.AddObserver(this, DisableCarJump);
            DDSportsEventManager.AddObserver(this, EnableSuperShot);
            DDSportsEventManager.AddObserver(this, DisableSuperShot);
            DDSportsEventManager.AddObserver(this, DoDoPowerShot);
            DDSportsEventManager.AddObserver(this, DoCarJump);
        }
        else
        {
            DDSportsEventManager.RemoveObserver(this, EnableCarJump);
            DDSportsEventManager.RemoveObserver(this, DisableCarJump);
            DDSportsEventManager.RemoveObserver(this, EnableSuperShot);
            DDSportsEventManager.RemoveObserver(this, DisableSuperShot);
            DDSportsEventManager.RemoveObserver(this, DoDoPowerShot);
            DDSportsEventManager.RemoveObserver(this, DoCarJump);
        }
    }

    /// <summary>
    /// Works out the same six names as SubscribeToLorvaRels and compares them, as strings from the
    /// enum's ToString, against the incoming event's name. Names that match none of them are
    /// ignored.
    /// </summary>
    public void EventHappened(LorvaRel se)
    {
        DDSportsGameplayEvents EnableCarJump =
            (_player == 0)
                ? DDSportsGameplayEvents.EnableJumpP1
                : DDSportsGameplayEvents.EnableJumpP2;
        DDSportsGameplayEvents DisableCarJump =
            (_player == 0)
                ? DDSportsGameplayEvents.DisableJumpP1
                : DDSportsGameplayEvents.DisableJumpP2;
        DDSportsGameplayEvents EnableSuperShot =
            (_player == 0)
                ? DDSportsGameplayEvents.EnableSuperShotP1
                : DDSportsGameplayEvents.EnableSuperShotP2;
        DDSportsGameplayEvents DisableSuperShot =
            (_player == 0)
                ? DDSportsGameplayEvents.DisableSuperShotP1
                : DDSportsGameplayEvents.DisableSuperShotP2;
        DDSportsGameplayEvents DoPowerShot =
            (_player == 0)
                ? DDSportsGameplayEvents.ResetPowerShotP1
                : DDSportsGameplayEvents.ResetPowerShotP2;
        DDSportsGameplayEvents DoCarJump =
            (_player == 0)
                ? DDSportsGameplayEvents.ResetJumpP1
                : DDSportsGameplayEvents.ResetJumpP2;

        if (se.EventName == EnableCarJump.ToString())
        {
            _jumpEnabled = true;
        }
        else if (se.EventName == DisableCarJump.ToString())
        {
            _jumpEnabled = false;
        }
        else if (se.EventName == EnableSuperShot.ToString())
        {
            _gainSuperShotEnabled = true;
        }
        else if (se.EventName == DisableSuperShot.ToString())
        {
            _gainSuperShotEnabled = false;
        }
        else if (se.EventName == DoPowerShot.ToString())
        {
            // Only the charge is reset here. OnPowerShotChanged reports the new value on the next
            // update, since UpdateCarPowerCharge raises it every frame.
            currentSuperShotCharge = 0;
        }
        else if (se.EventName == DoCarJump.ToString())
        {
            currentSuperJumpCharge = 0;
        }
    }

    /// <summary>
    /// Every car returns the same identifier.
    /// </summary>
    public string ObserverId()
    {
        return "Car";
    }

    /// <summary>
    /// Sets the latch rather than moving the car; FixedUpdate acts on it. Releasing stores -1, so
    /// the car can tell "released" apart from "never pressed".
    /// </summary>
    public void MoveLeft(bool onOff)
    {
        if (onOff)
        {
            moveLeft = 1;
        }
        else
        {
            moveLeft = -1;
        }    
    }
    
    public void MoveRight(bool onOff)
    {
        if (onOff)
        {
            moveRight = 1;
        }
        else
        {
            moveRight = -1;
        }
    }

    /// <summary>
    /// Only requests a jump. FixedUpdate carries it out if the jump charge covers
    /// SuperJumpChargeCost; otherwise the request is dropped.
    /// </summary>
    public void Jump()
    {
        jump = true;
    }

    /// <summary>
    /// Called by UpdateManager each frame after Init. It refreshes the rotation, the trigger
    /// mapping and the ground state that FixedUpdate and CheckCollisions read, then updates
    /// cooldowns and charges.
    /// </summary>
    void OnUpdate()
    {
        leftTyresOnGround = false;
        rightTyresOnGround = false;

        // Takes whole turns off the rotation. For 450: 450/360 = 1.25, then 450 − 1·360 = 90. For
        // −30: the fraction −0.083 truncates to 0, giving −30, which the next step turns into 330.
        _bodyRotation = _body.rotation / 360f;
        _bodyRotation = _bodyRotation * 360 - ((int)_bodyRotation * 360);
        
        if (_bodyRotation < 0)
        {
            _bodyRotation = 360 + _bodyRotation;
        }

        // Stays Unknown if no band matches, for example at exactly 80 degrees. In that case the
        // switch below changes nothing and the trigger groups from the previous frame stay in
        // effect.
        _carRotationalState = CarRotationalState.Unknown;
        
        foreach (var rotAng in _rotationalAngleses)
        {
            if (_bodyRotation < rotAng.MaxAngle &&
                _bodyRotation > rotAng.MinAngle)
            {
                _carRotationalState = rotAng.RotationalState;
            }
        }

        // Rotates which physical areas count as world front, top, back and bottom. At 90 degrees
        // (TiltedCCW), for example, the upright bottom areas face the world front. The middle
        // group switches between the vertical and horizontal centre lines.
        switch (_carRotationalState)
        {
            case CarRotationalState.Upright:
                WorldFrontTriggers = WorldFrontTriggersUpright;
                WorldTopTriggers = WorldTopTriggersUpright;
                WorldBackTriggers = WorldBackTriggersUpright; 
                WorldBottomTriggers = WorldBottomTriggersUpright;
                WorldMiddleTriggers = new List<CarTriggerAreas>
                {
                    CarTriggerAreas.TopMiddle,
                    CarTriggerAreas.MiddleMiddle,
                    CarTriggerAreas.BottomMiddle,
                };
                break;
            case CarRotationalState.TiltedCCW:
                WorldFrontTriggers = WorldBottomTriggersUpright;
                WorldTopTriggers = WorldFrontTriggersUpright;
                WorldBackTriggers = WorldTopTriggersUpright;
                WorldBottomTriggers = WorldBackTriggersUpright; 
                WorldMiddleTriggers = new List<CarTriggerAreas>
                {
                    CarTriggerAreas.MiddleBack,
                    CarTriggerAreas.MiddleMiddle,
                    CarTriggerAreas.MiddleFront,
                };
                break;
            case CarRotationalState.UpsideDown:
                WorldFrontTriggers = WorldBackTriggersUpright;
                WorldTopTriggers = WorldBottomTriggersUpright;
                WorldBackTriggers = WorldFrontTriggersUpright;
                WorldBottomTriggers = WorldTopTriggersUpright; 
                WorldMiddleTriggers = new List<CarTriggerAreas>
                {
                    CarTriggerAreas.TopMiddle,
                    CarTriggerAreas.MiddleMiddle,
                    CarTriggerAreas.BottomMiddle,
                };
                break;
            case CarRotationalState.TiltedCW:
                WorldFrontTriggers = WorldTopTriggersUpright;
                WorldTopTriggers = WorldBackTriggersUpright;
                WorldBackTriggers = WorldBottomTriggersUpright;
                WorldBottomTriggers = WorldFrontTriggersUpright; 
                WorldMiddleTriggers = new List<CarTriggerAreas>
                {
                    CarTriggerAreas.MiddleBack,
                    CarTriggerAreas.MiddleMiddle,
                    CarTriggerAreas.MiddleFront,
                };
                break;
        }

        // Debug builds only: colours the trigger sprites by role. Back is red, front is blue,
        // middle is white and all others are yellow. Back is checked first, so an area in more
        // than one group shows red.
        if (Debug.isDebugBuild)
        {
            foreach (var trigger in _triggerAreas)
            {
                trigger.TriggerAreaBehaviour.GetComponent<SpriteRenderer>().enabled = true;
                trigger.TriggerAreaBehaviour.GetComponent<SpriteRenderer>().color = Color.yellow;

                if (WorldBackTriggers.Contains(trigger.Area))
                {
                    trigger.TriggerAreaBehaviour.GetComponent<SpriteRenderer>().color = Color.red;
                }
                else if (WorldFrontTriggers.Contains(trigger.Area))
                {
                    trigger.TriggerAreaBehaviour.GetComponent<SpriteRenderer>().color = Color.blue;
                }
                else if (WorldMiddleTriggers.Contains(trigger.Area))
                {
                    trigger.TriggerAreaBehaviour.GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
        }
        
        foreach (var tyre in _leftTyres)
        {
            if (tyre.OnGround)
            {
                leftTyresOnGround = true;
            }
        }

        foreach (var tyre in _rightTyres)
        {
            if (tyre.OnGround)
            {
                rightTyresOnGround = true;
            }
        }

        // Both sides on the ground means fully on ground, one side means partly in air, and
        // neither means fully in air. Exactly one of the three flags is true after this block.
        if (leftTyresOnGround && rightTyresOnGround)
        {
            fullyOnGround = true;
            partlyInAir = false;
            fullyInAir = false;
        }
        else if (leftTyresOnGround || rightTyresOnGround)
        {
            fullyOnGround = false;
            partlyInAir = true;
            fullyInAir = false;
        }
        else
        {
            fullyOnGround = false;
            partlyInAir = false;
            fullyInAir = true;
        }

        // Copied here so FixedUpdate reads the helper's contact as it was at this update.
        helperOnGround = _groundHelper.OnGround;

        UpdateTimers();
        UpdateCarJump();
        UpdateCarPowerCharge();

    }

    /// <summary>
    /// Refills the shot charge by ball proximity. It raises OnPowerShotAvailable once when the
    /// charge crosses SuperShotChargedModeActivationLimit × MaxSuperShotCharge, and
    /// OnPowerShotChanged every frame while gaining is enabled.
    /// </summary>
    private void UpdateCarPowerCharge()
    {
        if (!_gainSuperShotEnabled)
        {
            if (currentSuperShotCharge > 0)
            {
                currentSuperShotCharge = 0;

                OnPowerShotChanged?.Invoke(this, _player, currentSuperShotCharge);
            }

            return;
        }

        // Captured before charging so the "available" event fires only on the frame the threshold
        // is crossed, not on every frame spent above it.
        var wasOverChargedModeEnabled = currentSuperShotCharge >=
                                        _superSoccerCarData.SuperShotChargedModeActivationLimit * _superSoccerCarData.MaxSuperShotCharge;
        
        // With no active balls both stay at Single.MaxValue, so the distance test below fails and
        // no charge is added.
        float minDistance = Single.MaxValue;
        float dis = Single.MaxValue;
        foreach (var ball in PracticeSceneManager.ActiveBalls)
        {
            dis = Vector2.Distance(ball.position, _body.position);
            if (minDistance > dis)
            {
                minDistance = dis;
            }
        }

        // Charge per frame is the rate times the drop-off curve at closeness. With a ball 1 unit
        // away and SuperShotChargeMinDistance 4, the curve is evaluated at 1 − 1/4 = 0.75. The
        // gain is not scaled by deltaTime, so it grows with frame rate.
        if (minDistance <= _superSoccerCarData.SuperShotChargeMinDistance)
        {
            currentSuperShotCharge +=
                _superSoccerCarData.SuperShotChargeRate * _superSoccerCarData.SuperShotChargeDropOff.Evaluate((1 - minDistance / _superSoccerCarData.SuperShotChargeMinDistance));
        }
        
        if (currentSuperShotCharge > _superSoccerCarData.MaxSuperShotCharge)
        {
            currentSuperShotCharge = _superSoccerCarData.MaxSuperShotCharge;
        }

        if (!wasOverChargedModeEnabled && currentSuperShotCharge >=
            _superSoccerCarData.SuperShotChargedModeActivationLimit *
            _superSoccerCarData.MaxSuperShotCharge)
        {
            OnPowerShotAvailable?.Invoke(this, _player);
        }
        
        OnPowerShotChanged?.Invoke(this, _player, currentSuperShotCharge);
    }

    /// <summary>
    /// Refills the jump charge over time, faster or slower depending on ground contact. It raises
    /// OnJumpAvailable once when the charge passes SuperJumpChargeCost.
    /// </summary>
    private void UpdateCarJump()
    {
        if (!_jumpEnabled)
        {
            if (currentSuperJumpCharge > 0)
            {
                currentSuperJumpCharge = 0;
                OnJumpValueChanged?.Invoke(this, _player, currentSuperJumpCharge);
            }

            return;
        }

        // Once full, the method returns before raising OnJumpValueChanged, so no change events are
        // sent while the charge stays at its maximum.
        if (currentSuperJumpCharge >= _superSoccerCarData.MaxSuperJumpCharge)
        {
            return;
        }

        // Uses a strict greater-than, while FixedUpdate allows a jump at exactly the cost. A
        // charge equal to the cost can therefore jump before OnJumpAvailable has been raised.
        var wasEnoughJumpCharge = currentSuperJumpCharge > _superSoccerCarData.SuperJumpChargeCost;
        
        if (fullyOnGround)
        {
            // Scaled by deltaTime, so the rates are per second. With a ground rate of 0.5 and a
            // 0.02 s frame, the charge gains 0.01 that frame.
            currentSuperJumpCharge += _superSoccerCarData.SuperJumpChargeRateGround * Time.deltaTime;
        }
        else
        {
            currentSuperJumpCharge += _superSoccerCarData.SuperJumpChargeRateAir * Time.deltaTime;
        }
        
        currentSuperJumpCharge = Mathf.Clamp(currentSuperJumpCharge, 0,
            _superSoccerCarData.MaxSuperJumpCharge);
        
        if (!wasEnoughJumpCharge && currentSuperJumpCharge >
            _superSoccerCarData.SuperJumpChargeCost)
        {
            OnJumpAvailable?.Invoke(this, _player);
        }

        OnJumpValueChanged?.Invoke(this, _player, currentSuperJumpCharge);
    }

    /// <summary>
    /// Physics step. It turns input and the ground state from the last OnUpdate into torque,
    /// pressure, tyre spin and a jump. Nothing runs while time is paused (timeScale ≈ 0).
    /// </summary>
    void FixedUpdate()
    {
        if (Math.Abs(Time.timeScale) < Single.Epsilon)
        {
            return;
        }
        
        // Turns the tyre colliders back on one step after a jump switched them off, so the jump
        // impulse acts without the tyres touching the ground.
        if (!_tyreCollidersOn)
        {
            SetTyreCollidersOnOff(true);
        }
        
        float torque = 0;
        var point = Vector2.zero;
        pressLeft = false;
        pressRight = false;
        
        //BODY TORQUE
        if (fullyOnGround)
        {
            pressLeft = true;
            pressRight = true;
        }
        else
        {
            // Wheels off the ground while the helper still touches something, for example lying on
            // the roof. When both directions are held, left is applied last and wins.
            if (fullyInAir && helperOnGround)
            {
                if (moveRight > 0)
                {
                    torque = _carData.BodyTorqueOnGroundWheelsInAir * Time.fixedDeltaTime;
                }
                if (moveLeft > 0)
                {
                    torque = -_carData.BodyTorqueOnGroundWheelsInAir * Time.fixedDeltaTime;
                }

                // Adding the torque to itself doubles it while upside down.
                if (_carRotationalState == CarRotationalState.UpsideDown)
                {
                    torque += torque;
                }
            }
            else if (fullyInAir)
            {
                if (moveRight > 0)
                {
                    torque = _carData.BodyTorqueInAir * Time.fixedDeltaTime;
                }
                if (moveLeft > 0)
                {
                    torque = -_carData.BodyTorqueInAir * Time.fixedDeltaTime;
                }
            }
            else if (partlyInAir)
            {
                if (_carRotationalState == CarRotationalState.Upright)
                {
                    pressLeft = true;
                    pressRight = true;
                }
                else if (_carRotationalState == CarRotationalState.TiltedCW)
                {
                    pressLeft = true;
                }
                else if (_carRotationalState == CarRotationalState.TiltedCCW)
                {
                    pressRight = true;
                }
                
                
                if (moveRight > 0)
                {
                    torque = _carData.BodyTorquePartlyInAir * Time.fixedDeltaTime;
                }
                if (moveLeft > 0)
                {
                    torque = -_carData.BodyTorquePartlyInAir * Time.fixedDeltaTime;
                }
            }
        }

        if (Math.Abs(torque) > Single.Epsilon)
        {
            // Sets the spin directly, so any rotation already in progress is replaced. The torque,
            // already multiplied by fixedDeltaTime, is multiplied by it again here.
            _body.angularVelocity = torque * Time.fixedDeltaTime;
        }

        float pressureAngle = 0;
        var pressureDirection = Vector2.zero;
        
        if (pressRight || pressLeft)
        {
            // Pressure is applied only while a direction is held. The angle picks which way,
            // relative to the car's right axis, the points are pushed; the tilted cases depend on
            // which side's tyres are down.
            if (moveLeft > 0 || moveRight > 0)
            {
                switch (_carRotationalState)
                {
                    case CarRotationalState.Upright:
                        pressureAngle = -90;
                        break;
                    case CarRotationalState.TiltedCW:
                        if (rightTyresOnGround)
                        {
                            pressureAngle = -135;
                        }
                        else
                        {
                            pressureAngle = -45;
                        }
                        break;
                    case CarRotationalState.TiltedCCW:
                        if (rightTyresOnGround)
                        {
                            pressureAngle = -45;
                        }
                        else
                        {
                            pressureAngle = -135;
                        }
                        break;
                    case CarRotationalState.UpsideDown:
                        pressureAngle = -90;
                        break;
                }

                pressureDirection = ((Vector2)_body.transform.right).Rotate(pressureAngle);

                if (pressRight)
                {
                    // Scaling by totalMass keeps the push proportional to the whole car. In Force
                    // mode the extra fixedDeltaTime factor makes the force weaker still.
                    _rightPressurePoint.AddForce(totalMass * pressureDirection * _carData.RightPressureForce * Time.fixedDeltaTime, ForceMode2D.Force);
                }

                if (pressLeft)
                {
                    _leftPressurePoint.AddForce(totalMass * pressureDirection * _carData.LeftPressureForce * Time.fixedDeltaTime, ForceMode2D.Force);
                }
            }
        }

        // Both directions released. Left tyres receive Rotate(0) once, and noPreviousMovement
        // stops it from repeating on later steps until a direction is held again.
        if (moveLeft < 0 && moveRight < 0)
        {
            if (!noPreviousMovement)
            {
                foreach (var tyre in _leftTyres)
                {
                    tyre.Rotate(0);
                }
        
                noPreviousMovement = true;
            }
        }
        else
        {
            // When both directions are held, both spins are applied in the same step. At the
            // start, when both latches are 0, neither branch runs.
            if (moveRight > 0)
            {
                foreach (var tyre in _leftTyres)
                {
                    tyre.Rotate(_carData.TyreAngularForceRight * Time.fixedDeltaTime);
                }
        
                foreach (var tyre in _rightTyres)
                {
                    tyre.Rotate(_carData.TyreAngularForceRight * Time.fixedDeltaTime);
                }
            }

            if (moveLeft > 0)
            {
                foreach (var tyre in _leftTyres)
                {
                    tyre.Rotate(_carData.TyreAngularForceLeft * Time.fixedDeltaTime);
                }
        
                foreach (var tyre in _rightTyres)
                {
                    tyre.Rotate(_carData.TyreAngularForceLeft * Time.fixedDeltaTime);
                }
            }
            noPreviousMovement = false;
        }

        if (jump)
        {
            jump = false;
            
            // The cost is spent before the jump. The tyre colliders are switched off so the
            // impulse acts freely, and the start of the next FixedUpdate switches them back on.
            if (currentSuperJumpCharge >= _superSoccerCarData.SuperJumpChargeCost)
            {
                currentSuperJumpCharge -= _superSoccerCarData.SuperJumpChargeCost;

                SetTyreCollidersOnOff(false);
                DoJump();
            }
        }
    }

    /// <summary>
    /// Applies one force to every gathered body. When multiplyWithOwnMass is true, each body gets
    /// it scaled by its own mass, giving every part the same velocity change. In Force mode it is
    /// also scaled by fixedDeltaTime; impulse and other modes are not.
    /// </summary>
    public void ApplyForceToWholeCar(Vector2 force, bool multiplyWithOwnMass, bool resetActingForces, ForceMode2D mode)
    {
        foreach (var rb in listOfConnectedRigidbodies)
        {
            if (resetActingForces)
            {
                // Only linear velocity is cleared; angular velocity is kept.
                rb.velocity = Vector2.zero;
            }
            
            if (mode == ForceMode2D.Force)
            {
                rb.AddForce(force * (multiplyWithOwnMass
                                   ? rb.mass
                                   : 1)
                               * Time.fixedDeltaTime, mode);
            }
            else
            {
                rb.AddForce(force * (multiplyWithOwnMass
                               ? rb.mass
                               : 1), mode);
            }
        }
    }
    
    /// <summary>
    /// Stops every part of the car, as after it is put back on the field.
    /// </summary>
    public void ResetActingForces()
    {
        foreach (var rb in listOfConnectedRigidbodies)
        {
            rb.velocity = Vector2.zero;
            rb.angularVelocity = 0f;
        }
    }

    /// <summary>
    /// Records the state so FixedUpdate knows to switch the colliders back on next step.
    /// </summary>
    private void SetTyreCollidersOnOff(bool onOff)
    {
        _tyreCollidersOn = onOff;
        foreach (var tyre in _leftTyres)
        {
            tyre.SetColliderOnOff(onOff);
        }
        
        foreach (var tyre in _rightTyres)
        {
            tyre.SetColliderOnOff(onOff);
        }
    }

    /// <summary>
    /// Ticks both cooldown lists by this frame's deltaTime. It walks backwards so RemoveAt does not
    /// skip the entry after a removed one. KeyValuePair is immutable, so each surviving entry is
    /// replaced with a new pair.
    /// </summary>
    void UpdateTimers()
    {
        for (int i = FlipCooldowns.Count - 1; i >= 0; i--)
        {
            if (FlipCooldowns[i].Value - Time.deltaTime > 0)
            {
                FlipCooldowns[i] = new KeyValuePair<Rigidbody2D, float>(FlipCooldowns[i].Key,
                    FlipCooldowns[i].Value - Time.deltaTime);

            }
            else
            {
                FlipCooldowns.RemoveAt(i);
            }
        }
        
        for (int i = ShootCooldowns.Count - 1; i >= 0; i--)
        {
            if (ShootCooldowns[i].Value - Time.deltaTime > 0)
            {
                ShootCooldowns[i] = new KeyValuePair<Rigidbody2D, float>(ShootCooldowns[i].Key,
                    ShootCooldowns[i].Value - Time.deltaTime);

            }
            else
            {
                ShootCooldowns.RemoveAt(i);
            }
        }
    }
    
    /// <summary>
    /// Aims at the first ball in the list with lead. An empty or null list returns the world point
    /// (0, 1).
    /// </summary>
    private Vector2 GetTargetBallPosition(List<Rigidbody2D> possibleTargets)
    {
        if (possibleTargets != null && possibleTargets.Count > 0)
        {
            return CalculateLead(possibleTargets[0]);
        }

        return Vector2.up;
    }
    
    /// <summary>
    /// Uses the first entry, so the list must hold at least one. It also asks for a target marker
    /// to be drawn there.
    /// </summary>
    private Vector2 GetPowerShotTargetPosition(List<Vector2> possibleTargets)
    {
        Vector2 direction = possibleTargets[0];
        
        DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.DrawTargetMarker, (Vector3)direction);
        return direction;
    }
    
    private Vector2 GetPowerShotTargetPosition(List<Transform> possibleTargets)
    {
        Vector2 direction = possibleTargets[0].position;
        
        DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.DrawTargetMarker, (Vector3)direction);
        return direction;
    }

    /// <summary>
    /// Predicts where the ball will be. Lead time = distance / (2 × SuperJumpForce): 10 units with
    /// a force of 5 gives 1 s, so the ball is predicted one second along its velocity. If that
    /// prediction is no closer than the ball is now, the lead is stretched to 1.5 times.
    /// </summary>
    private Vector2 CalculateLead(Rigidbody2D target)
    {
        Vector2 finalTargetBallPosition;
        
        var calculatedForce = _superSoccerCarData.SuperJumpForce;

        var minDist = Vector2.Distance(target.position, _body.position);

        var time = minDist / (calculatedForce * 2f);
        Vector2 predictedPosition = target.position + target.velocity * time;
        
        var minDist2 = Vector2.Distance(predictedPosition, _body.position);

        if (minDist > minDist2)
        {
            finalTargetBallPosition = target.position + target.velocity * time;
        }
        else
        {
            finalTargetBallPosition = target.position + target.velocity * time * 1.5f;
        }

        // When upright and fully grounded, the target is never placed below the car body, so the
        // jump does not aim downward.
        if (_carRotationalState == CarRotationalState.Upright && fullyOnGround)
        {
            if (finalTargetBallPosition.y < _body.transform.position.y)
            {
                finalTargetBallPosition.y = _body.transform.position.y;
            }
        }

        DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.DrawTargetMarker, (Vector3)finalTargetBallPosition);
        return finalTargetBallPosition;
    }


    /// <summary>
    /// Picks a jump direction from SuperSoccerCarData: toward the led ball, a fixed world
    /// direction, or that direction rotated with the body. It then gives every part of the car an
    /// impulse of SuperJumpForce that way.
    /// </summary>
    void DoJump()
    {
        // The debug settings below overwrite this starting value in every branch.
        Vector2 direction = _body.transform.up;

        if (_superSoccerCarData.DEBUG_JumpToBall)
        {
            direction = GetTargetBallPosition(PracticeSceneManager.ActiveBalls) - (Vector2)_body.transform.position;
        }
        else
        {
            if (_superSoccerCarData.DEBUG_UseWorldSpaceDirection)
            {
                direction = _superSoccerCarData.DEBUG_JumpDirection;
            }
            else
            {
                direction = _superSoccerCarData.DEBUG_JumpDirection;
                direction = direction.Rotate(_body.transform.rotation.eulerAngles.z);
            }
        }

        // Normalizing makes SuperJumpForce set the strength, however far the aim point is.
        direction.Normalize();

        ApplyForceToWholeCar(direction * _superSoccerCarData.SuperJumpForce,
            _superSoccerCarData.DEBUG_MultiplyWithOwnMass, _superSoccerCarData.DEBUG_ResetActingForces, ForceMode2D.Impulse);

        OnJump?.Invoke(this, _player);
    }
    
    /// <summary>
    /// Queues a flip of a ball to be applied when the current collision ends. A ball still on flip
    /// cooldown is ignored. Otherwise any stale (destroyed) or earlier entry for it is dropped so
    /// it is queued only once.
    /// </summary>
    public void FlipObject(Rigidbody2D flip, Vector2 force)
    {
        foreach (var KVP in FlipCooldowns)
        {
            if (KVP.Key == flip)
            {
                return;
            }
        }

        for (int i = ObjectsToFlip.Count - 1; i >= 0; i--)
        {
            if (ObjectsToFlip[i].Key == null || ObjectsToFlip[i].Key == flip)
            {
                ObjectsToFlip.RemoveAt(i);
            }
        }
        ObjectsToFlip.Add(new KeyValuePair<Rigidbody2D, Vector2>(flip, force));
        // Adding the cooldown right away means a second FlipObject call for the same ball in this
        // CheckCollisions pass returns early. So a ball touching both middle and back areas is
        // flipped once.
        FlipCooldowns.Add(new KeyValuePair<Rigidbody2D, float>(flip, flipCooldown));
    }

    /// <summary>
    /// Clears the ball's velocity first so the flip impulse alone sets its new motion.
    /// </summary>
    private void Flip(Rigidbody2D flipThis, Vector2 force)
    {
        flipThis.velocity = Vector2.zero;
        flipThis.AddForce(force, ForceMode2D.Impulse);
    }
    
    /// <summary>
    /// Runs when a collision ends and sorts the contact by which world-facing trigger areas the
    /// collider is in. Front contact with a ball queues a power shot at the opposing goals and
    /// stops there; middle or back contact queues a flip.
    /// </summary>
    private void CheckCollisions(Collision2D other)
    {
        Dictionary<CarTriggerAreas, bool> IsInArea = new Dictionary<CarTriggerAreas, bool>();
        foreach (var ta in _triggerAreas)
        {
            if (ta.TriggerAreaBehaviour.IsColliding(other.collider))
            {
                IsInArea.Add(ta.Area, true);
            }
        }

        if (other.collider.CompareTag("Football"))
        {
            foreach (var key in WorldFrontTriggers)
            {
                if (IsInArea.ContainsKey(key))
                {
                    // Player 0 shoots at the P2 goals; any other player shoots at the P1 goals.
                    if (_player == 0)
                    {
                        PowerShot(other.collider.attachedRigidbody, GetPowerShotTargetPosition(PracticeSceneManager.ActiveP2Goals));
                    }
                    else
                    {
                        PowerShot(other.collider.attachedRigidbody, GetPowerShotTargetPosition(PracticeSceneManager.ActiveP1Goals));
                    }

                    // This compares the raw charge against limit × max, like the charging code.
                    if (currentSuperShotCharge >= _superSoccerCarData.SuperShotChargedModeActivationLimit * _superSoccerCarData.MaxSuperShotCharge)
                    {
                        // The ball must carry a Ball component for the charged effect.
                        other.collider.attachedRigidbody.GetComponent<Ball>().SuperShot();
                    }
                    return;
                }
            }

            foreach (var key in WorldMiddleTriggers)
            {
                if (IsInArea.ContainsKey(key))
                {
                    FlipObject(other.collider.attachedRigidbody, _superSoccerCarData.BallFlipForceDirection *
                                                                _superSoccerCarData.BallFlipForce);
                    break;
                }
            }
            foreach (var key in WorldBackTriggers)
            {
                if (IsInArea.ContainsKey(key))
                {
                    FlipObject(other.collider.attachedRigidbody, _superSoccerCarData.BallFlipForceDirection *
                                                                _superSoccerCarData.BallFlipForce);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sorts the ending contact first, then applies everything queued: shots before flips. Queued
    /// entries whose body has been destroyed are skipped, and both queues are cleared afterwards.
    /// </summary>
    void OnCollisionExit2D(Collision2D other)
    {
        CheckCollisions(other);
        
        for (int i = 0; i < ObjectsToShoot.Count; i++)
        {
            if (ObjectsToShoot[i].Key != null)
            {
                DoPowerShot(ObjectsToShoot[i].Key, ObjectsToShoot[i].Value);
            }
        }
        ObjectsToShoot.Clear();
        
        for (int i = 0; i < ObjectsToFlip.Count; i++)
        {
            if (ObjectsToFlip[i].Key != null)
            {
                Flip(ObjectsToFlip[i].Key, ObjectsToFlip[i].Value);
            }
        }
        ObjectsToFlip.Clear();
    }
    
    /// <summary>
    /// Queues a shot at a target, following the same cooldown and duplicate rules as FlipObject, so
    /// one ball gets at most one queued shot at a time.
    /// </summary>
    public void PowerShot(Rigidbody2D objectToShoot, Vector2 target)
    {
        foreach (var KVP in ShootCooldowns)
        {
            if (KVP.Key == objectToShoot)
            {
                return;
            }
        }

        for (int i = ObjectsToShoot.Count -1; i >= 0; i--)
        {
            if (ObjectsToShoot[i].Key == null || ObjectsToShoot[i].Key == objectToShoot)
            {
                ObjectsToShoot.RemoveAt(i);
            }
        }
        ObjectsToShoot.Add(new KeyValuePair<Rigidbody2D, Vector2>(objectToShoot, target));
        ShootCooldowns.Add(new KeyValuePair<Rigidbody2D, float>(objectToShoot, shootCooldown));
    }

    /// <summary>
    /// Fires the ball toward the target with random aim error that shrinks as the charge grows. The
    /// impulse strength also follows the charge. The charge itself is left unchanged.
    /// </summary>
    void DoPowerShot(Rigidbody2D objectToShoot, Vector2 target)
    {
        // Charge as a fraction of the maximum; it feeds both the aim curve and the power curve.
        var superShotCharge = currentSuperShotCharge / _superSoccerCarData.MaxSuperShotCharge;
        
        var offset = _superSoccerCarData.SuperShotAimOffset;
        // Range(0, 2) on integers returns 0 or 1, so the offset's sign is a coin flip.
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            offset *= -1;
        }

        var reduceOffset = _superSoccerCarData.SuperShotAimDropOff.Evaluate(superShotCharge);
        
        var shootDirection = target - (Vector2)objectToShoot.position;
        shootDirection.Normalize();

        // The aim error left is offset × (1 − reduction). An offset of 10 with a curve value of
        // 0.25 rotates the shot by 7.5, and a curve value of 1 removes the error entirely.
        shootDirection = shootDirection.Rotate(offset - offset * reduceOffset);

        // Above the charged-mode threshold the ball's current velocity is cleared, so the shot
        // alone sets its path.
        if (currentSuperShotCharge >= _superSoccerCarData.SuperShotChargedModeActivationLimit * _superSoccerCarData.MaxSuperShotCharge)
        {
            objectToShoot.velocity = Vector2.zero;
        }

        // Strength runs from SuperShotForceMin to SuperShotForceMax along the power curve. With a
        // minimum of 10, a maximum of 30 and a curve value of 0.5, the impulse is 20.
        objectToShoot.AddForce(shootDirection *
                          (_superSoccerCarData.SuperShotForceMin + (_superSoccerCarData.SuperShotForceMax - _superSoccerCarData.SuperShotForceMin) *
                              _superSoccerCarData.SuperShotPowerDropOff.Evaluate(superShotCharge)), ForceMode2D.Impulse);

        OnPowerShot?.Invoke(this, _player);

        if (Debug.isDebugBuild)
        {
            Debug.Log("Do PowerShot!  Dir: " + shootDirection.ToString() + " Force: " + (_superSoccerCarData.SuperShotForceMin + (_superSoccerCarData.SuperShotForceMax - _superSoccerCarData.SuperShotForceMin) *
                      _superSoccerCarData.SuperShotPowerDropOff.Evaluate(superShotCharge)).ToString());
        }
    }
}
