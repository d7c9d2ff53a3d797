/*
 * Holds one car's tuning as a menu-creatable asset: its ID, localization key, unlock rule, tyre
 * angular forces, four body torque values and left and right pressure forces. The values are set
 * in the inspector and exposed through read-only getters.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "CarData", menuName = "GameData/Gameplay/CarData")]
public class CarData : ScriptableObject
{
    [SerializeField]
    private CarID _carId;


    [SerializeField]
    private string _localizationKey;

    [SerializeField]
    private Utils.UnlockedBy _unlockedBy;
    
    [SerializeField]
    private float _tyreAngularForceLeft;

    [SerializeField]
    private float _tyreAngularForceRight;

    /// <summary>
    /// The four torque values are kept apart by ground-contact case: in air, fully on ground,
    /// partly in air, and on ground with wheels in air.
    /// </summary>
    [SerializeField]
    private float _bodyTorqueInAir;

    [SerializeField]
    private float _bodyTorqueFullyOnGround;

    [SerializeField]
    private float _bodyTorquePartlyInAir;

    [SerializeField]
    private float _bodyTorqueOnGroundWheelsInAir;

    [SerializeField]
    private float _rightPressureForce;

    [SerializeField]
    private float _leftPressureForce;

    /// <summary>
    /// The getters only read the fields, so runtime code cannot change the asset's tuning through
    /// this class.
    /// </summary>
    public CarID Id => _carId;

    public float TyreAngularForceLeft => _tyreAngularForceLeft;

    public float TyreAngularForceRight => _tyreAngularForceRight;

    public float BodyTorqueInAir => _bodyTorqueInAir;

    public float BodyTorqueFullyOnGround => _bodyTorqueFullyOnGround;

    public float BodyTorquePartlyInAir => _bodyTorquePartlyInAir;

    public float BodyTorqueOnGroundWheelsInAir => _bodyTorqueOnGroundWheelsInAir;

    public float RightPressureForce => _rightPressureForce;

    public float LeftPressureForce => _leftPressureForce;
}
