/*
 * Switches this star's Image between the active and inactive sprites. When a score animation asset
 * is set, it plays on this transform whether the star is switched on or off.
 */
using UnityEngine;
using UnityEngine.UI;


public class Star : MonoBehaviour
{
    [SerializeField]
    private Sprite _inactiveStarSprite;
    [SerializeField]
    private Sprite _activeStarSprite;
    [SerializeField]
    private AnimationScriptable _scoreAnimation;

    public void EnableStar(bool enable)
    {
        GetComponent<Image>().sprite = (enable) ? _activeStarSprite : _inactiveStarSprite;
        if (_scoreAnimation != null)
            StartCoroutine(_scoreAnimation.AnimationRoutine(transform));
    }
}
