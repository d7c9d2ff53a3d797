/*
 * Closes the current dialog through the DialogManager when the Button on this object is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseDialogButton : MonoBehaviour {

    protected virtual void Awake()
    {
        var button = GetComponent<Button>();
        button.onClick.AddListener(() =>
        {
            OnCloseDialogButtonOnClick();
        });
    }

    /// <summary>
    /// Subclasses can override this to run extra work on close.
    /// </summary>
    protected virtual void OnCloseDialogButtonOnClick()
    {
        DialogManager.Instance.CloseDialog();
    }

}
