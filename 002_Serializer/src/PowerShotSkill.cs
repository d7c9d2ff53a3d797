/*
 * Skill asset for a charged power shot. UpdateCharge builds charge from the car's distance to the
 * nearest active ball. CanUseSkill unlocks the skill once charge reaches a fraction of the
 * maximum. OnObjectInteraction fires the touched ball at the opposing goal, with force and aim
 * accuracy growing with the charge ratio.
 */
using DorveVel;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "PowerShot", menuName = "Skills/PowerShot")]
public class PowerShotSkill : CarSkillBase
{
    [Header("PowerShot info")]
    [SerializeField]
    private float _superShotForceMin;
    [SerializeField]
    private float _superShotForceMax;
    [SerializeField]
    private float _superShotChargeRate;
    [SerializeField]
    private float _superShotChargedModeActivationLimit;
    [SerializeField]
    private float _superShotAimOffset;    

    [SerializeField]
    private AnimationCurve _superShotPowerDropOff;
    [SerializeField]
    private AnimationCurve _superShotAimDropOff;

    [SerializeField]
    private float _superShotChargeMaxDistance;
    [SerializeField]
    private AnimationCurve _superShotChargeDropOff;

    public override float ChargeCost(SkillStateData state)
    {
        return this._skillChargeCost;
    }

    public override float MaxCharge(SkillStateData state)
    {
        return this._maxCharge;
    }

    public override void UpdateCharge(SkillStateData state)
    {
        float distance = float.MaxValue;
        float testDistance = float.MaxValue;

        // Finds the nearest active ball. With no balls the distance stays float.MaxValue, so no
        // charge is added.
        foreach(var ball in BasicScene.ActiveBalls)
        {
            testDistance = Vector2.Distance(ball.position, state.car.Body.position);

            if(distance > testDistance)
            {
                distance = testDistance;
            }
        }

        if (distance <= _superShotChargeMaxDistance)
        {
            // Closer balls sample the curve nearer 1. With a max distance of 10 and the nearest
            // ball at 4, the curve is read at 0.6 and scaled by the charge rate.
            state.charge += this._superShotChargeRate * this._superShotChargeDropOff.Evaluate(1 - (distance / _superShotChargeMaxDistance));
        }

        if (state.charge > this._maxCharge)
        {
            state.charge = this._maxCharge;
        }
    }

    public override bool CanUseSkill(SkillStateData state)
    {
        // For example, a max charge of 100 and a limit of 0.8 unlock the skill at 80.
        return state.charge >= (this._maxCharge * this._superShotChargedModeActivationLimit);
    }

    public override void OnObjectInteraction(SkillStateData state, Rigidbody2D objectToInteractWith)
    {
        Vector2 targetPosition = this.GetPowerShotTargetPosition((int)state.car.Player == 0 ? BasicScene.ActiveP2Goals : BasicScene.ActiveP1Goals);
        Debug.Log("Do Power Shot");

        float chargePercentage = (state.charge / this.MaxCharge(state));
        float aimOffset = _superShotAimOffset;

        if (Random.Range(0, 2) == 1)
        {
            aimOffset *= -1;
        }

        float aimDropOff = _superShotAimDropOff.Evaluate(chargePercentage);

        Vector2 targetDirection = targetPosition - objectToInteractWith.position;
        targetDirection.Normalize();

        // The random sideways error shrinks as the aim curve rises; a curve value of 1 leaves no
        // offset.
        targetDirection = targetDirection.Rotate(aimOffset - (aimOffset * aimDropOff));

        // This compares charge against _maxCharge times the limit, as CanUseSkill does.
        if (state.charge >= (this._maxCharge * _superShotChargedModeActivationLimit))
        {
            objectToInteractWith.velocity = Vector2.zero;
            GameManager.Instance.StartSloMo(0.8f);
        }

        // Force runs from min to max along the power curve, e.g. 10 + (30 - 10) * 0.5 = 20.
        // Multiplying by mass makes the impulse give the same speed change whatever the ball's
        // mass.
        objectToInteractWith.AddForce(targetDirection * (_superShotForceMin + ((_superShotForceMax - _superShotForceMin) * _superShotPowerDropOff.Evaluate(chargePercentage))) * objectToInteractWith.mass, ForceMode2D.Impulse);
        objectToInteractWith.SendMessage("SuperShot");
    }

    private Vector2 GetPowerShotTargetPosition(List<Transform> possibleTargets)
    {
        // Only the first entry is used, so the list needs at least one goal.
        Vector2 target = possibleTargets[0].position;

        DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.DrawTargetMarker, (Vector3)target);

        return target;
    }
}
