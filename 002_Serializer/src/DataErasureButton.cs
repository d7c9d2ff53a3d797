/*
 * Handles the confirmed erasure of data: a click marks removal as requested in
 * DataCollectionSettings, resets Firebase Analytics data, logs a GDPR "erasure" event, shows a
 * localized OK dialog, then calls CloseDialog on the DialogManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataErasureButton : MonoBehaviour
{
    void OnEnable()
    {
        // Listeners are added on enable and cleared on disable; RemoveAllListeners drops every
        // listener on the button, not just this one.
        var btn = GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(() => OnDataErasureButtonOnClick());
        }
    }
    void OnDisable()
    {
        var btn = GetComponent<UnityEngine.UI.Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
        }
    }
    void OnDataErasureButtonOnClick()
    {
        DataCollectionSettings.IsDataRemovalRequested = true;
        Firebase.Analytics.FirebaseAnalytics.ResetAnalyticsData();
        SingletonBase<AnalyticsManager>.Instance.LogEvent("GDPR", new System.Collections.Generic.Dictionary<string, object>
               {
                   { "Event", "erasure" },
                   { "Result", "success" },
               });
        OkDialog dialog = SingletonBase<DialogManager>.Instance.GetDialog<OkDialog>();
        dialog.Show(SingletonBase<LocalizationManager>.Instance.GetString("data_erasure_done"));
        SingletonBase<DialogManager>.Instance.CloseDialog();
    }
}
