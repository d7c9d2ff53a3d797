/*
 * Message dialog with Yes/No callbacks. Show writes the text, hooks every BooleanDialogButton
 * child and queues the dialog. A click runs the matching callback, then closes the dialog. The
 * back button counts as No, and handlers are unhooked on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationDialog : Dialog<NotificationDialog>
{
    public delegate void OnClickYes();
    private OnClickYes DoOnClickYes;

    public delegate void OnClickNo();
    private OnClickNo DoOnClickNo;

    public void Show(string message, OnClickYes onYes, OnClickNo onNo) 
    {
        // The message goes into the first Text found among the children, so that Text must come
        // before any button labels in the hierarchy.
        GetComponentInChildren<Text>().text = message;
        SubscribeToButtons(true);

        DoOnClickYes = onYes;
        DoOnClickNo = onNo;
		DialogManager.Instance.QueueDialog(this);
    }

    private void SubscribeToButtons(bool subscribe)
    {
        BooleanDialogButton[] buttons = GetComponentsInChildren<BooleanDialogButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Unhooking first stops repeated Show calls from running a callback more than once per
            // click.
            buttons[i].OnBooleanDialogButtonOnClick -= OnBooleanButtonOnClick;
            if (subscribe)
            {
                buttons[i].OnBooleanDialogButtonOnClick += OnBooleanButtonOnClick;
            }
        }
    }

    protected void OnBooleanButtonOnClick(bool buttonValue)
    {
        if (buttonValue)
        {
            if (DoOnClickYes != null) DoOnClickYes();
        }
        else
        {
            if (DoOnClickNo != null) DoOnClickNo();
        }

        // Closing comes after the callback, so the callback runs while the dialog is still open.
        DialogManager.Instance.CloseDialog();
    }

    protected override void DestroyDialog()
    {
        SubscribeToButtons(false);
        base.DestroyDialog();
    }

    public override void CloseDialogWithBackButton()
    {
        OnBooleanButtonOnClick(false);
    }
}
