/*
 * Prize asset for a single arena. GetPrize appends the LevelID's enum name to Arena:, so a value
 * named X gives Arena:X.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PrizeMachineItemArena", menuName = "Prizes/PrizeMachineItemArena")]
public class PrizeMachineItemArena : PrizeMachineObject
{
	#region Public Properties
	public LevelID Arena
	{
		get { return arena; }
	}
	#endregion

	#region Private Serialized Fields
	[SerializeField]
	private LevelID arena;
	#endregion

	#region Public Methods
	public override string GetPrize()
	{
		return "Arena:" + arena;
	}
	#endregion
}
