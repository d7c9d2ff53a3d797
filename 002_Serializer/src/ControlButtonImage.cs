/*
 * Swaps a UI Image between an up and a down sprite so it mirrors one player's horizontal input as
 * a left or right control button. On enable it caches the Image and attaches OnHorizontal to the
 * SportsInputManager event for the chosen player, then detaches it on disable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ControlButtonImage : MonoBehaviour
{
    private enum ControlDirection
    {
        Left,
        Right
    }

    [SerializeField]
    private ControlDirection _controlDirection;
    [SerializeField]
    private PlayerType _player;

    [SerializeField]
    private Sprite _upSprite;
    [SerializeField]
    private Sprite _downSprite;

    private Image _image;

    private void OnEnable()
    {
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

    /// <summary>
    /// The handler is removed first in each case so repeated enables never attach it twice; a
    /// player value other than these two subscribes nothing.
    /// </summary>
    private void SubscribeToInput(Boolean subscribe)
    {		
        switch (_player) {
        case PlayerType.Player1:
            SportsInputManager.OnP1Horizontal -= OnHorizontal;
            if (subscribe) {
                SportsInputManager.OnP1Horizontal += OnHorizontal;
            }
            break;
        case PlayerType.Player2:
            SportsInputManager.OnP2Horizontal -= OnHorizontal;
            if (subscribe) {
                SportsInputManager.OnP2Horizontal += OnHorizontal;
            }
            break;
        }
    }

    /// <summary>
    /// A 0.1 dead zone keeps the up sprite for small values: on a Left button, h = -0.5 shows the
    /// down sprite, while h = -0.05 shows the up sprite.
    /// </summary>
    private void OnHorizontal(float h)
    {
        switch (_controlDirection)
        {
            case ControlDirection.Left:
                if (h < -0.1f)
                {
                    _image.sprite = _downSprite;
                }
                else
                {
                    _image.sprite = _upSprite;
                }
                break;
            case ControlDirection.Right:
                if (h > 0.1f)
                {
                    _image.sprite = _downSprite;
                }
                else
                {
                    _image.sprite = _upSprite;
                }
                break;
        }       
    }
}
