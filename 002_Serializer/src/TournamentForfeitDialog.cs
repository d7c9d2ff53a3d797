/*
 * Shows a yes/no dialog. Show hooks the child BooleanDialogButtons, stores the two callbacks and
 * queues the dialog with DialogManager. A button click runs the matching callback, skipping a null
 * one, then asks DialogManager to close. The back button counts as no, and DestroyDialog unhooks
 * the buttons before the base class destroys the dialog.
 */
using UnityEngine;


public class TournamentForfeitDialog : Dialog<TournamentForfeitDialog>
{
	#region DELEGATES
	public delegate void OnClickYes();
	public delegate void OnClickNo();
	#endregion

	private OnClickYes DoOnClickYes;
	private OnClickNo DoOnClickNo;

	#region PUBLIC_METHODS
	public void Show(OnClickYes onYes, OnClickNo onNo)
	{
		SubscribeToButtons(true);

		DoOnClickYes = onYes;
		DoOnClickNo = onNo;

		DialogManager.Instance.QueueDialog(this);
	}
	#endregion


	#region PRIVATE_METHODS
	private void SubscribeToButtons(bool subscribe)
	{
		BooleanDialogButton[] booleanDialogButtons = GetComponentsInChildren<BooleanDialogButton>();

		for (int i = 0; i < booleanDialogButtons.Length; ++i)
		{
			// Removing first keeps one subscription per button across repeated Show calls.
			booleanDialogButtons[i].OnBooleanDialogButtonOnClick -= OnBooleanButtonOnClick;

			if (subscribe)
			{
				booleanDialogButtons[i].OnBooleanDialogButtonOnClick += OnBooleanButtonOnClick;
			}
		}
	}

	protected void OnBooleanButtonOnClick(bool buttonValue)
	{
		if (buttonValue)
		{
			if (DoOnClickYes != null)
			{
				DoOnClickYes();
			}
		}
		else
		{
			if (DoOnClickNo != null)
			{
				DoOnClickNo();
			}
		}
		DialogManager.Instance.CloseDialog();
	}

	protected override void DestroyDialog()
	{
		SubscribeToButtons(false);

		base.DestroyDialog();
	}
	#endregion //PRIVATE_METHODS


	#region OVERRIDE_METHODS
	public override void CloseDialogWithBackButton()
	{
		OnBooleanButtonOnClick(false);
	}

	#endregion //OVERRIDE_METHODS
}
