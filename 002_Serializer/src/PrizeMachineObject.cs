/*
 * Abstract base for prize assets. Each asset carries a prize type and a weight, which defaults to
 * 1, and each subclass builds its own prize string in GetPrize. The type is its own inspector
 * field and is not derived from the subclass.
 */
using UnityEngine;

public abstract class PrizeMachineObject : ScriptableObject
{
	#region Public Enums
	public enum PrizeMachinePrizeType
	{
		List,
		Coin,
		Character,
		Arena,
		UpgradePoint,
		SkinPart
	}
	#endregion

	#region Public Methods
	public abstract string GetPrize();
	#endregion

	#region Public Properties
	public PrizeMachinePrizeType PrizeType
	{
		get { return prizeType; }
	}

	public int Weight
	{
		get { return weight; }
	}
	#endregion

	#region Private Serialized Fields
	[SerializeField]
	private PrizeMachinePrizeType prizeType;
	[SerializeField]
	private int weight = 1;
	#endregion
}
