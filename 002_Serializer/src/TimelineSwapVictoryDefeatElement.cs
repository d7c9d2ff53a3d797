/*
 * Assigns the victory or defeat timeline to the PlayableDirector on this GameObject, based on the
 * match result the base class computes in Start.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

public class TimelineSwapVictoryDefeatElement : VictoryDefeatElement
{
    [SerializeField] protected TimelineAsset _victoryTimeline = null;
    [SerializeField] protected TimelineAsset _defeatTimeline = null; 

	protected override void UpdateElement()
	{
		GetComponent<PlayableDirector>().playableAsset = _matchResult == VictoryDefeatElement.MatchResult.Victory ? _victoryTimeline : _defeatTimeline;
	}
}
