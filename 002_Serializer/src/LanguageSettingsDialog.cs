/*
 * Language settings dialog. Show queues it with the DialogManager, OnClickClose asks the manager
 * to close the current dialog, and TestDialog just shows it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSettingsDialog : Dialog<LanguageSettingsDialog>
{

    public void Show()
    {
        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }

    public void OnClickClose()
    {
        SingletonBase<DialogManager>.Instance.CloseDialog();
    }

    public override void TestDialog()
    {
        Show();
    }
}
