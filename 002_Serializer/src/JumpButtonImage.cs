/*
 * Swaps this object's Image sprite between up and down versions as the configured player's jump
 * button is pressed and released. It listens to the matching SportsInputManager static events
 * while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class JumpButtonImage : MonoBehaviour
{
    [SerializeField]
    private PlayerType _player;
    [SerializeField]
    private Sprite _upSprite;
    [SerializeField]
    private Sprite _downSprite;

    private Image _image;

    private void OnEnable()
    {
        // The Image is fetched once, before subscribing, so the handlers have it when the first
        // input arrives.
        if (_image == null)
        {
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
        switch (_player)
        {
            case PlayerType.Player1:
                // Removing before adding means repeated OnEnable calls leave no duplicate
                // handlers; player values other than Player1 and Player2 subscribe to nothing.
                SportsInputManager.OnP1JumpButtonDown -= OnButtonDown;
                SportsInputManager.OnP1JumpButtonUp -= OnButtonUp;
                if (subscribe)
                {
                    SportsInputManager.OnP1JumpButtonDown += OnButtonDown;
                    SportsInputManager.OnP1JumpButtonUp += OnButtonUp;
                }
                break;
            case PlayerType.Player2:
                SportsInputManager.OnP2JumpButtonDown -= OnButtonDown;
                SportsInputManager.OnP2JumpButtonUp -= OnButtonUp;
                if (subscribe)
                {
                    SportsInputManager.OnP2JumpButtonDown += OnButtonDown;
                    SportsInputManager.OnP2JumpButtonUp += OnButtonUp;
                }
                break;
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
