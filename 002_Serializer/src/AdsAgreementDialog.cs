/*
 * Yes/No agreement dialog that stores two caller callbacks, wires itself to every
 * BooleanDialogButton child and queues itself with the DialogManager. A click runs the matching
 * callback and then closes the dialog. The back button counts as No. Handlers are unhooked when
 * the dialog is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsAgreementDialog : Dialog<AdsAgreementDialog>
{
    public delegate void OnClickYes();
    private OnClickYes DoOnClickYes;

    public delegate void OnClickNo();
    private OnClickNo DoOnClickNo;
    
    public void Show(OnClickYes onYes, OnClickNo onNo ) 
    {
        DoOnClickYes = onYes;
        DoOnClickNo = onNo;
        SubscribeToButtons(true);
        DialogManager.Instance.QueueDialog(this);
    }

    private void SubscribeToButtons(bool subscribe)
    {
        BooleanDialogButton[] buttons = GetComponentsInChildren<BooleanDialogButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Removing the handler before adding it keeps repeated Show calls from stacking
            // duplicate handlers, which would run the callback twice per click.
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
        
        // The dialog closes after either answer, so the callbacks run while it is still open.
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
