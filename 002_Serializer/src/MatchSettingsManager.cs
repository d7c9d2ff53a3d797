using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries the settings of the next match from the menu to the match scene, the levels of the
/// tournament rounds, and the records of the matches played since the game started.
/// </summary>
public class MatchSettingsManager : SingletonBase<MatchSettingsManager>
{
	/// <summary>
	/// One level per tournament round, the first for round 1.
	/// </summary>
	[SerializeField]
	private LevelData[] _tournamentLevels = new LevelData[0];

	private MatchSettingsObject _matchSettingsObject;

	private List<MatchRecord> _matchRecords = new List<MatchRecord>();

	/// <summary>
	/// Set by the menu before the match scene loads; the match scene builds the match from it.
	/// </summary>
	public MatchSettingsObject MatchSettingsObject
	{
		get { return _matchSettingsObject; }
		set { _matchSettingsObject = value; }
	}

	/// <summary>
	/// The records of the ended matches, oldest first; the last one is the match just played.
	/// </summary>
	public MatchRecord[] MatchRecords
	{
		get { return _matchRecords.ToArray(); }
	}

	/// <summary>
	/// The level of a 1-based tournament round; rounds past the list play its last level, and with
	/// no levels there is none (null).
	/// </summary>
	public LevelData GetTournamentLevel(int round)
	{
		if (_tournamentLevels == null || _tournamentLevels.Length == 0)
		{
			return null;
		}
		return _tournamentLevels[Mathf.Clamp(round - 1, 0, _tournamentLevels.Length - 1)];
	}

	protected override void OnAwake()
	{
		MatchScene.OnMatchStateChange += OnMatchStateChange;
	}

	private void OnDestroy()
	{
		MatchScene.OnMatchStateChange -= OnMatchStateChange;
	}

	/// <summary>
	/// A match that reaches its end leaves its record here, for the match-end screen and its offers.
	/// </summary>
	private void OnMatchStateChange(MatchScene match)
	{
		if (match.CurrentMatchState == MatchScene.MatchState.End)
		{
			_matchRecords.Add(match.MatchRecord);
		}
	}
}
