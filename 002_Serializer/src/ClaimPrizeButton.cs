/*
 * On click, raises a generic event named after the serialized claim-prize value, which observers
 * match by that name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ClaimPrizeButton : MonoBehaviour
{
    [SerializeField]
    private CalveViaClaimPrizeEvents _claimPrizeEvent;

    private UnityAction _unityAction;

    private void OnEnable()
    {
        // The delegate is created once and reused, so RemoveListener gets the same instance
        // AddListener registered.
        if (_unityAction == null)
            _unityAction = () => { OnButtonOnClick(); };

        GetComponent<Button>().onClick.AddListener(_unityAction);
    }

    private void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(_unityAction);
    }

    private void OnButtonOnClick()
    {
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(_claimPrizeEvent.ToString());
    }
}
