/*
 * A serializable container of sports statistics. It holds per-season rank, win and trophy counts
 * keyed by string, tournament round counts keyed by integer in total and current sets, tournament
 * win counts, and booster gains keyed by string. Every field is marked OptionalField.
 */
using UnityEngine;

[System.Serializable]
public class SportsStatistics
{
	#region Persistent

	/// <summary>
	/// OptionalField lets serialized data that lacks this field still deserialize without error.
	/// </summary>
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<string,int> seasonRank = new Utils.SerializableDictionary<string, int>();

	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<string,int> seasonWins = new Utils.SerializableDictionary<string, int>();

	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<string,int> seasonTrophies = new Utils.SerializableDictionary<string, int>();

	#endregion

	#region Properties

	/// <summary>
	/// Lifetime tournament counters: each dictionary maps an integer key to a count of rounds won,
	/// started or lost.
	/// </summary>
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> TotalTournamentRoundsWon = new Utils.SerializableDictionary<int, int>();
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> TotalTournamentRoundsStarted = new Utils.SerializableDictionary<int, int>();
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> TotalTournamentRoundsLost = new Utils.SerializableDictionary<int, int>();
	[System.Runtime.Serialization.OptionalField]
	public int TotalTournamentsWon;

	/// <summary>
	/// Current counterparts of the lifetime counters above, with the same key and value types.
	/// </summary>
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> CurrentTournamentRoundsWon = new Utils.SerializableDictionary<int, int>();
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> CurrentTournamentRoundsStarted = new Utils.SerializableDictionary<int, int>();
	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<int,int> CurrentTournamentRoundsLost = new Utils.SerializableDictionary<int, int>();
	[System.Runtime.Serialization.OptionalField]
	public int CurrentTournamentsWon;

	[System.Runtime.Serialization.OptionalField]
	public Utils.SerializableDictionary<string, int> BoostersGained = new Utils.SerializableDictionary<string, int>();

	#endregion
}
