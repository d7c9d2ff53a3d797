/*
 * Opens a fixed privacy-policy PDF address through Application.OpenURL when the button on the same
 * object is clicked, adding the listener on enable and clearing all listeners on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyButton : MonoBehaviour
{
    void OnEnable()
    {
        var btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(() => OnPrivacyPolicyButtonOnClick());
        }
    }
    void OnDisable()
    {
        var btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
        }
    }
    void OnPrivacyPolicyButtonOnClick()
    {       
        Application.OpenURL("http://www.gamestudio.example/pdf/studio_policy.pdf");
    }
}
