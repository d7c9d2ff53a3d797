/*
 * Car skill asset whose serialized cost, maximum and charge-rate values drive the default charging
 * and readiness checks. Subclasses override the hooks to act on the SkillStateData passed in,
 * reading and changing its charge.
 */
using UnityEngine;

public class CarSkillBase : ScriptableObject, ICarSkill
{
	[SerializeField] protected bool _isEnhancer;
	[SerializeField] protected float _skillChargeCost;
	[SerializeField] protected float _maxCharge;
	[SerializeField] protected float _baseChargeRate;

	public virtual void DoSkill(SkillStateData state)
	{
	}

	public virtual float ChargeCost(SkillStateData state)
	{
		return _skillChargeCost;
	}
	
	public virtual float MaxCharge(SkillStateData state)
	{
		return _maxCharge;
	}

	/// <summary>
	/// Adds the base rate once per call, not scaled by frame time, and caps the result at
	/// _maxCharge; e.g. charge 9, rate 2 and max 10 give 10.
	/// </summary>
	public virtual void UpdateCharge(SkillStateData state)
	{
		state.charge += _baseChargeRate;
		if (state.charge > _maxCharge)
		{
			state.charge = _maxCharge;
		}
	}

	/// <summary>
	/// The comparison is strict, so a charge exactly equal to the cost is not enough.
	/// </summary>
	public virtual bool CanUseSkill(SkillStateData state)
	{
		return state.charge > _skillChargeCost;
	}

	public virtual void OnObjectInteraction(SkillStateData state, Rigidbody2D objectToInteractWith)
	{
	}

	public virtual void OnUpdate(SkillStateData state)
	{
	}

	public bool IsEnhancer()
	{
		return _isEnhancer;
	}
}
