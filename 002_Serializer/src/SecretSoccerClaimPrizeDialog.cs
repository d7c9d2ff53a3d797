/*
 * Dialog that hands its close button a callback, then queues itself with the dialog manager for
 * display.
 */
using System;
using UnityEngine;

public class SecretSoccerClaimPrizeDialog : Dialog<SecretSoccerClaimPrizeDialog>
{
    [SerializeField]
    protected SecretSoccerClaimPrizeDialogCloseButton   _closeButton;

    public void Show(Action OnButtonClickCallback)
    {
        _closeButton.SetOnCloseCallback(OnButtonClickCallback);
        SingletonBase<DialogManager>.Instance.QueueDialog(this);
    }
}
