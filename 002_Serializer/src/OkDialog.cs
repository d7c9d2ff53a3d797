/*
 * Puts the message in the first child Text, then queues the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class OkDialog : Dialog<OkDialog>
{
    public void Show(string message)
    {
        GetComponentInChildren<Text>().text = message;
        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }
}
