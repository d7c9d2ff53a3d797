/*
 * Acts as a two-way GDPR switch whose label and click action depend on whether data removal has
 * been requested. When it has not, the label offers erasure and a click opens
 * ConfirmDataErasureDialog. When it has, the label offers turning analytics back on, and a click
 * clears the request, logs the event and shows an OK dialog.
 */
using UnityEngine;

public class DataErasureLabel : MonoBehaviour
{


    private bool _eraseData;
    void OnEnable()
    {
        var btn = GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(() => OnDataErasureLabelOnClick());
        }

        // The mode is read only on enable, so it reflects the setting as it was when the object
        // was last shown.
        _eraseData = !DataCollectionSettings.IsDataRemovalRequested;

        UpdateLabel();
    }
    void OnDisable()
    {
        var btn = GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
        }
    }
    void OnDataErasureLabelOnClick()
    {       
        if (_eraseData)
        {
            ConfirmDataErasureDialog dialog = SingletonBase<DialogManager>.Instance.GetDialog<ConfirmDataErasureDialog>();
            dialog.Show();           
        }
        else
        {
            DataCollectionSettings.IsDataRemovalRequested = false;
            SingletonBase<AnalyticsManager>.Instance.LogEvent("GDPR", new System.Collections.Generic.Dictionary<string, object>
               {
                   { "Event", "analytics enabled" },
                   { "Result", "success" },
               });
            OkDialog dialog = SingletonBase<DialogManager>.Instance.GetDialog<OkDialog>();
            dialog.Show(SingletonBase<LocalizationManager>.Instance.GetString("analytics_enabled"));
        }
        // Both branches end by calling CloseDialog on the DialogManager.
        SingletonBase<DialogManager>.Instance.CloseDialog();
    }
    void UpdateLabel()
    {
        UnityEngine.UI.Text label = GetComponent<UnityEngine.UI.Text>();
        label.text = _eraseData ? SingletonBase<LocalizationManager>.Instance.GetString("erase_data") : 
            SingletonBase<LocalizationManager>.Instance.GetString("turn_on_analytics");

    }
}
