/*
 * Prize asset granting upgrade points to one character. GetPrize joins the character and amount
 * with colons, so formula with 3 points gives UpgradePoints:formula:3.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PrizeMachineItemUpgradePoint", menuName = "Prizes/PrizeMachineItemUpgradePoint")]
public class PrizeMachineItemUpgradePoint : PrizeMachineObject
{
	#region Public Properties
	public CarID Character
	{
		get { return character; }
	}

	public int UpgradePointAmount
	{
		get { return upgradePointAmount; }
	}
	#endregion

	#region Private Serialized Fields
	[SerializeField]
	private CarID character;
	[SerializeField]
	private int upgradePointAmount;
	#endregion

	#region Public Methods
	public override string GetPrize()
	{
		return "UpgradePoints:" + character + ":" + upgradePointAmount;
	}
	#endregion
}
