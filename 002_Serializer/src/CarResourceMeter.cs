/*
 * Links a meter to one of the static Car resource events, chosen by the serialized resource type.
 * The subscription helper always detaches its handler before attaching it again, so repeated calls
 * cannot stack duplicate subscriptions.
 */
using UnityEngine;

public class CarResourceMeter : MonoBehaviour
{
    [SerializeField]
    CarResourceType _carResourceType;

    /// <summary>
    /// Passing false only unsubscribes. A resource type with no case here leaves every event
    /// untouched.
    /// </summary>
    private void SubscribeToCarResourceEvents(bool subscribe)
    {
        switch (_carResourceType)
        {
            case CarResourceType.PowerShot:
                Car.OnPowerShotChanged -= OnCarPowerShotValueChanged;
                if (subscribe)
                    Car.OnPowerShotChanged += OnCarPowerShotValueChanged;
                break;
            case CarResourceType.JumpEnergy:
                Car.OnJumpValueChanged -= OnCarJumpValueChanged;
                if (subscribe)
                    Car.OnJumpValueChanged += OnCarJumpValueChanged;
                break;
        }
    }

    private void OnCarPowerShotValueChanged(Car sender, PlayerType player, float powerShot)
    {

    }

    private void OnCarJumpValueChanged(Car sender, PlayerType player, float jumpEnergy)
    {

    }
}
