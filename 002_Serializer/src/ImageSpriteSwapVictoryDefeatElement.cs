using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class that sets the sprite to be used based on the passed in match results
/// </summary>
public class ImageSpriteSwapVictoryDefeatElement : VictoryDefeatElement
{
    [SerializeField] protected Sprite _victorySprite;
    [SerializeField] protected Sprite _defeatSprite;

    protected override void UpdateElement()
    {
        // Any result other than VICTORY gets the defeat sprite.
        GetComponent<Image>().sprite = _matchResult == MatchResult.Victory ? _victorySprite : _defeatSprite;
    }
}
