/*
 * Prize asset for one skin part of one character in one skin group. GetPrize joins the skin id and
 * group name with no separator, so id red and group G give SkinPart:redG. The character is not
 * included.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PrizeMachineItemSkinPart", menuName = "Prizes/PrizeMachineItemSkinPart")]
public class PrizeMachineItemSkinPart : PrizeMachineObject
{
	#region Public Properties
	public string SkinID
	{
		get { return skinID; }
	}

	public CarID Character
	{
		get { return character; }
	}

	public SkinGroups SkinGroup
	{
		get { return skinGroup; }
	}
	#endregion

	#region Private Serialized Fields
	[SerializeField]
	private string skinID;
	[SerializeField]
	private CarID character;
	[SerializeField]
	private SkinGroups skinGroup;
	#endregion

	#region Public Methods
	public override string GetPrize()
	{
		return "SkinPart:" + skinID + skinGroup;
	}
	#endregion
}
