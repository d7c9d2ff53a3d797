/*
 * Close button that runs an optional caller-supplied callback before the base close behaviour;
 * setting a new callback replaces the previous one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SecretSoccerClaimPrizeDialogCloseButton : CloseDialogButton
{
    private Action      OnCloseCallback;

    public void SetOnCloseCallback(Action OnCloseCallback)
    {
        this.OnCloseCallback = OnCloseCallback;
    }

    protected override void OnCloseDialogButtonOnClick()
    {
        if (OnCloseCallback != null)
        {
            OnCloseCallback();
        }
        base.OnCloseDialogButtonOnClick();
    }
}
