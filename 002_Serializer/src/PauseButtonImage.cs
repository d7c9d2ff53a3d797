/*
 * Swaps this Image between the up and down sprites as SportsInputManager raises pause-button down
 * and up events, listening only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script that sets the image sprite based on if its pressed or not
/// </summary>
public class PauseButtonImage : MonoBehaviour
{

    [SerializeField] private Sprite _upSprite;
    [SerializeField] private Sprite _downSprite;

    private Image _image;

    private void OnEnable()
    {
        if (_image == null)
        {
            // The Image is looked up once and cached across enable cycles.
            _image = GetComponent<Image>();
        }

        SubscribeToInput(true);
    }

    private void OnDisable()
    {
        SubscribeToInput(false);
    }

    private void SubscribeToInput(bool subscribe)
    {
        // Removing first keeps repeated enables from adding the handlers twice; removing a handler
        // that was never added does nothing for a C# event.
        SportsInputManager.OnPauseButtonDown -= OnButtonDown;
        SportsInputManager.OnPauseButtonUp -= OnButtonUp;

        if (subscribe)
        {
            SportsInputManager.OnPauseButtonDown += OnButtonDown;
            SportsInputManager.OnPauseButtonUp += OnButtonUp;
        }
    }

    private void OnButtonDown()
    {
        _image.sprite = _downSprite;
    }

    private void OnButtonUp()
    {
        _image.sprite = _upSprite;
    }


}
