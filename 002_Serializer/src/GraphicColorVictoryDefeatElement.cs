using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the color of the graphic based on the passed in match result
/// </summary>
public class GraphicColorVictoryDefeatElement : VictoryDefeatElement
{
    [SerializeField] protected Color _victoryColor;
    [SerializeField] protected Color _defeatColor;

    protected override void UpdateElement()
    {
        // Any result other than VICTORY uses the defeat colour.
        GetComponent<Graphic>().color = _matchResult == MatchResult.Victory ? _victoryColor : _defeatColor;
    }
}
