/*
 * Shows a two-state check mark for the targeted-ads agreement and flips that agreement when the
 * button on the same object is clicked. On enable the state is read from
 * DataCollectionSettings.IsAllowedToShowTargetedAds. A click inverts it, writes it to
 * IsConsentGivenForDataCollection, and logs a GDPR analytics event only when the stored value
 * actually changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsAgreementToggle : MonoBehaviour
{
    [SerializeField]
    private GameObject _toggledCheck;    
    [SerializeField]
    private GameObject _unToggledCheck;

    [SerializeField]
    private bool _isToggled = true;


    void OnEnable()
    {
        var btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(() => OnAdsAgreementToggleOnClick());
        }

        _isToggled = DataCollectionSettings.IsAllowedToShowTargetedAds;
        UpdateVisuals();

    }
    void OnDisable()
    {
        var btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
        }
    }
    void OnAdsAgreementToggleOnClick()
    {
        // Each click inverts the local flag, and the visuals follow it even when no write or log
        // is needed.
        _isToggled = !_isToggled;

        if (DataCollectionSettings.IsConsentGivenForDataCollection != _isToggled)
        {
            DataCollectionSettings.IsConsentGivenForDataCollection = _isToggled;

            var text = _isToggled ? "on" : "off";
            SingletonBase<AnalyticsManager>.Instance.LogEvent("GDPR", new System.Collections.Generic.Dictionary<string, object>
               {
                   { "Event", "ads" },
                   { "Result", text },
               });
        }
        UpdateVisuals();
    }
    void UpdateVisuals()
    {
        _toggledCheck.SetActive(_isToggled);
        _unToggledCheck.SetActive(!_isToggled);
    }
}
