/*
 * Drives a UI Image's fill from one car resource for one player. Enabling subscribes to the static
 * Car event picked by the resource type, and disabling unsubscribes. Each event updates the fill
 * only when its player matches, dividing the value by the sending car's configured maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayResourceBar : MonoBehaviour
{
    [SerializeField]
    private PlayerType                  _player;
    [SerializeField]
    private GameplayResourceType        _gameplayResourceType;
    
    private Image                       _barImage;

    private void OnEnable()
    {
        SubscribeToGameplayResource(true);
    }

    private void OnDisable()
    {
        SubscribeToGameplayResource(false);
    }
    
    void Start ()
    {
        _barImage = GetComponent<Image>();
    }

    private void SubscribeToGameplayResource(bool subscribe)
    {
        switch (_gameplayResourceType)
        {
            case GameplayResourceType.JumpPower:
                // Removing first keeps the handler attached at most once, so repeated enables
                // never double-subscribe, and this same line on its own serves as the unsubscribe.
                Car.OnJumpValueChanged -= OnGameplayResourceChange;
            
                if(subscribe)
                {
                    Car.OnJumpValueChanged += OnGameplayResourceChange;
                }
                break;   
            
            case GameplayResourceType.PowerShotCharge:
                Car.OnPowerShotChanged -= OnGameplayResourceChange;
            
                if(subscribe)
                {
                    Car.OnPowerShotChanged += OnGameplayResourceChange;
                }
                break;
            
            default:
                break;
        }
    }

    private void OnGameplayResourceChange(Car sender, PlayerType playerType, float value)
    {
        // OnEnable runs before Start, so an event can arrive before Start has cached the Image;
        // fetch it lazily here.
        if (_barImage == null)
        {
            _barImage = GetComponent<Image>();        
        }
        
        if (_player == playerType)
        {
            switch (_gameplayResourceType)
            {
                case GameplayResourceType.JumpPower:
                    // The fill is the charge fraction: a value of 30 against a maximum of 60 gives
                    // 0.5.
                    _barImage.fillAmount = value / sender.SuperSoccerCarData.MaxSuperJumpCharge;
                    break;

                case GameplayResourceType.PowerShotCharge:
                    _barImage.fillAmount = value / sender.SuperSoccerCarData.MaxSuperShotCharge;
                    break;
                
                default:
                    break;
            }
        }
    }
}
