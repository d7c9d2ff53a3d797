/*
 * Stores the tuning for a car's special moves as a menu-creatable asset: the super shot force
 * range, charge limits and rates, aim offset and drop-off curves, the super jump force, charge
 * rates and cost, and the ball flip force and direction. Private fields are set in the inspector
 * and exposed through read-only getters, while any code can change the public DEBUG_ fields at
 * runtime. The class is partial, so other declarations of it may add members.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "SuperSoccerCarData", menuName = "GameData/Gameplay/SuperSoccerCarData")]
public partial class SuperSoccerCarData : ScriptableObject
{
    [SerializeField]
    private Vector2 _ballFlipForceDirection;

    /// <summary>
    /// Unity serializes this public field without an attribute. The [SerializeField] below belongs
    /// to _superShotForceMin.
    /// </summary>
    public Vector2 DEBUG_JumpDirection;
    [SerializeField]
    private float _superShotForceMin;

    [SerializeField]
    private float _superShotForceMax;

    [SerializeField]
    private float _maxSuperShotCharge;

    [SerializeField]
    private float _superShotChargeRate;

    [SerializeField]
    private float _superShotChargedModeActivationLimit;

    [SerializeField]
    private float _superShotAimOffset;

    /// <summary>
    /// The three drop-off curves are only stored here; nothing in this class evaluates them.
    /// </summary>
    [SerializeField]
    private AnimationCurve _superShotPowerDropOff;

    [SerializeField]
    private AnimationCurve _superShotAimDropOff;

    [SerializeField]
    private float _superShotChargeMinDistance;

    [SerializeField]
    private AnimationCurve _superShotChargeDropOff;

    [SerializeField]
    private float _superJumpForce;

    [SerializeField]
    private float _maxSuperJumpCharge;

    /// <summary>
    /// Jump charge has separate rates for air, ground and boosted cases, plus a cost per use and a
    /// cap in _maxSuperJumpCharge.
    /// </summary>
    [SerializeField]
    private float _superJumpChargeRateAir;

    [SerializeField]
    private float _superJumpChargeRateGround;

    [SerializeField]
    private float _superJumpChargeRateBoosted;

    [SerializeField]
    private float _superJumpChargeCost;
    

    [SerializeField]
    private float _ballFlipForce;

    public bool DEBUG_MultiplyWithOwnMass;
    public bool DEBUG_ResetActingForces;
    public bool DEBUG_UseWorldSpaceDirection;
    public bool DEBUG_JumpToBall;

    public float SuperShotForceMin => _superShotForceMin;
 
    public float SuperShotForceMax => _superShotForceMax;
      
    public float MaxSuperShotCharge => _maxSuperShotCharge;
   
    public float SuperShotChargeRate => _superShotChargeRate;

    public float SuperShotChargedModeActivationLimit => _superShotChargedModeActivationLimit;

    public float SuperShotAimOffset => _superShotAimOffset;
    
    public AnimationCurve SuperShotPowerDropOff => _superShotPowerDropOff;
    
    public AnimationCurve SuperShotAimDropOff => _superShotAimDropOff;
    
    public float SuperShotChargeMinDistance => _superShotChargeMinDistance;
   
    public AnimationCurve SuperShotChargeDropOff => _superShotChargeDropOff;
 
    public float SuperJumpForce => _superJumpForce;
  
    public float MaxSuperJumpCharge => _maxSuperJumpCharge;
  
    public float SuperJumpChargeRateAir => _superJumpChargeRateAir;
  
    public float SuperJumpChargeRateGround => _superJumpChargeRateGround;

    public float SuperJumpChargeRateBoosted => _superJumpChargeRateBoosted;

    public float SuperJumpChargeCost => _superJumpChargeCost;

    public Vector2 BallFlipForceDirection => _ballFlipForceDirection;

    public float BallFlipForce => _ballFlipForce;
}
