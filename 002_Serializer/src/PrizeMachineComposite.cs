/*
 * Prize asset that groups other prize assets, composites included, in a list set in the inspector.
 * Its prize string is List: plus the asset's name, so an asset named Starter gives List:Starter.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "PrizeMachineComposite", menuName = "Prizes/PrizeMachineComposite")]
public class PrizeMachineComposite : PrizeMachineObject
{
	#region Public Properties
	public List<PrizeMachineObject> ListOfPrizeObjects
	{
		get { return listOfPrizeObjects; }
	}
	#endregion

	#region Private Serialized Fields
	[SerializeField]
	private List<PrizeMachineObject> listOfPrizeObjects;
	#endregion

	#region Public Methods
	public override string GetPrize()
	{
		return "List:" + base.name;
	}
	#endregion
}
