/*
 * Shows a queued dialog announcing an available update, with the caller's text as its description.
 * Show subscribes to every child BooleanDialogButton before queuing the dialog with DialogManager.
 * A yes answer opens the store listing, and any answer closes the dialog. The subscriptions are
 * removed when the dialog is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class  UpdateAvailableDialog: Dialog<UpdateAvailableDialog>
{
    [SerializeField]
    private Text Description = null;

    public void Show(string versionChangeText)
    {
        Description.text = versionChangeText;

        SubscribeToButtons(true);

        DialogManager.Instance.QueueDialog(this);
    }

    private void SubscribeToButtons(bool subscribe)
    {
        BooleanDialogButton[] buttonList = GetComponentsInChildren<BooleanDialogButton>();
        for (int i = 0; i < buttonList.Length; i++)
        {
            // Removing the handler before adding it stops a second Show from attaching it twice.
            buttonList[i].OnBooleanDialogButtonOnClick -= OnBooleanButtonOnClick;
            if (subscribe)
            {
                buttonList[i].OnBooleanDialogButtonOnClick += OnBooleanButtonOnClick;
            }   
        }   
    }

    protected void OnBooleanButtonOnClick(bool buttonValue)
    {
        if(buttonValue)
        {
            // The store page opens only on a yes answer, and the dialog closes either way.
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.pribevik.driveaheadsports");
        }
        DialogManager.Instance.CloseDialog();
    }

    protected override void DestroyDialog()
    {
        SubscribeToButtons(false);
        base.DestroyDialog();
    }

    public override void CloseDialogWithBackButton()
    {
        // The back button counts as a no answer.
        OnBooleanButtonOnClick(false);
    }
}
