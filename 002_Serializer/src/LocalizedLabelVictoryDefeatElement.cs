using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component that swaps the victory or defeat label based on the match result assigned
/// </summary>
public class LocalizedLabelVictoryDefeatElement : VictoryDefeatElement
{
    [SerializeField] private string _victoryLabelKey = "victory";
    [SerializeField] private string _defeatLabelKey = "defeat";

    protected override void UpdateElement()
    {
        // Any result other than VICTORY shows the defeat key, and the key is looked up again on
        // each update.
        GetComponent<Text>().text = SingletonBase<LocalizationManager>.Instance.GetString(_matchResult == MatchResult.Victory ? _victoryLabelKey : _defeatLabelKey);
    }
}
