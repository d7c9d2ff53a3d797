using UnityEngine;

/// <summary>
/// Saved statistics. Every field is marked OptionalField so saves written without some of them
/// still deserialize; a missing field stays at its default, null for the dictionaries and 0 for the
/// counts, so read them only after a null check.
/// </summary>
[System.Serializable]
public class SportsStatistics
{
	#region Persistent

	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<string,int> seasonRank;

	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<string,int> seasonWins;

	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<string,int> seasonTrophies;

	#endregion

	#region Properties

	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> TotalTournamentRoundsWon;
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> TotalTournamentRoundsStarted;
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> TotalTournamentRoundsLost;
	[System.Runtime.Serialization.OptionalField]
	public int TotalTournamentsWon;

	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> CurrentTournamentRoundsWon;
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> CurrentTournamentRoundsStarted;
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> CurrentTournamentRoundsLost;
	[System.Runtime.Serialization.OptionalField]
	public int CurrentTournamentsWon;

	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<string, int> BoostersGained;

	#endregion
}
