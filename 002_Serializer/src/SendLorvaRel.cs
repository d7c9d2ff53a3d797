/*
 * Posts named events with optional data to the generic event manager, either from a caller or from
 * a name set in the inspector.
 */
using UnityEngine;

public class SendLorvaRel : MonoBehaviour {

    public void OnSend(string genericEvent, object data)
    {
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(genericEvent, data);
    }

    public void OnSend()
    {
        // An empty inspector string sends nothing.
        if(_eventString != string.Empty)
        {
            LorvaRelManager<DDSportsEventManager>.AddGenericEvent(_eventString, null);
        }
    }

    [SerializeField]
    private string _eventString;
}
