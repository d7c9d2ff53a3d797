/*
 * Prize asset for a single character. GetPrize appends the CarID's enum name, so formula gives the
 * string Character:formula.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PrizeMachineItemCharacter", menuName = "Prizes/PrizeMachineItemCharacter")]
public class PrizeMachineItemCharacter : PrizeMachineObject
{
	#region Public Properties
	public CarID Character
	{
		get { return character; }
	}
	#endregion

	#region Private Serialized Fields
	[SerializeField]
	private CarID character;
	#endregion

	#region Public Methods
	public override string GetPrize()
	{
		return "Character:" + character;
	}
	#endregion
}
