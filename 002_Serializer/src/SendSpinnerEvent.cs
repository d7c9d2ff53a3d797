/*
 * Forwards events to LorvaRelManager<DDSportsEventManager>: either a given event string with its
 * data, or the serialized enum's name with null data.
 */
using UnityEngine;

public class SendSpinnerEvent : MonoBehaviour
{
    [SerializeField]
    CalveViaSpinnerEvents _eventString;
    
    public void OnSend(string genericEvent, object data)
    {
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(genericEvent, data);
    }
    
    public void OnSend()
    {
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(_eventString.ToString(), null);
    }
}
