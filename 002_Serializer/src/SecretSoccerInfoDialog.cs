/*
 * Queues this dialog with the shared DialogManager instead of showing it directly.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class SecretSoccerInfoDialog : Dialog<SecretSoccerInfoDialog>
{
    public void Show()
    {
        DialogManager.Instance.QueueDialog(this);
    }
}
