using UnityEngine;

/// <summary>
/// Serializable named requirement whose IsSatisfied check returns false.
/// </summary>
[System.Serializable]
public class SportsNodeRequirement
{
	[SerializeField]
	private string Name = "ExampleRequirement";

	public bool IsSatisfied()
	{
		return false;
	}
}
