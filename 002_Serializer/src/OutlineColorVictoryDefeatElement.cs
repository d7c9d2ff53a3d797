/*
 * Tints the UI Outline on this GameObject with the victory or defeat color, chosen from the base
 * class's match result.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutlineColorVictoryDefeatElement : VictoryDefeatElement
{
    [SerializeField] protected Color _victoryColor;
	[SerializeField] protected Color _defeatColor;

	protected override void UpdateElement()
	{
		GetComponent<Outline>().effectColor = _matchResult == VictoryDefeatElement.MatchResult.Victory ? _victoryColor : _defeatColor;
	}
}
