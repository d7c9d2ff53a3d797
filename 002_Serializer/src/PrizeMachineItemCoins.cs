/*
 * Prize asset for a fixed number of coins. GetPrize appends the amount, so 50 coins give the
 * string Coins:50.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PrizeMachineItemCoins", menuName = "Prizes/PrizeMachineItemCoins")]
public class PrizeMachineItemCoins : PrizeMachineObject
{
	#region Public Properties
	public int CoinAmount
	{
		get { return coinAmount; }
	}
	#endregion

	#region Private Serialized Fields
	[SerializeField]
	private int coinAmount;
	#endregion

	#region Public Methods
	public override string GetPrize()
	{
		return "Coins:" + coinAmount;
	}
	#endregion
}
