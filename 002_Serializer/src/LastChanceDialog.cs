/// <summary>
/// Runs a yes/no prompt: Show subscribes to every BooleanDialogButton child, stores the two
/// callbacks, logs an ad-offered analytics event and queues the dialog. A click runs the matching
/// callback and then closes the dialog, the back button counts as "no", and destruction
/// unsubscribes the buttons.
/// </summary>
public class LastChanceDialog : Dialog<LastChanceDialog>
{
	public delegate void OnClickYes();

	public delegate void OnClickNo();

	private LastChanceDialog.OnClickYes DoOnClickYes;

	private LastChanceDialog.OnClickNo DoOnClickNo;

	public void Show(LastChanceDialog.OnClickYes onYes, LastChanceDialog.OnClickNo onNo)
	{
		this.SubscribeToButtons(true);
		this.DoOnClickYes = onYes;
		this.DoOnClickNo = onNo;
		SingletonBase<AnalyticsManager>.Instance.LogEventAdAnalytics(AnalyticsManager.AdAnalytics.AdOffered, "LastChance");
		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}

	private void SubscribeToButtons(bool subscribe)
	{
		BooleanDialogButton[] componentsInChildren = base.GetComponentsInChildren<BooleanDialogButton>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			// Removing the handler first means a repeated Show never adds it twice, so one click
			// still fires only once.
			componentsInChildren[i].OnBooleanDialogButtonOnClick -= new BooleanDialogButton.DoOnBooleanDialogButtonOnClick(this.OnBooleanButtonOnClick);
			if (subscribe)
			{
				componentsInChildren[i].OnBooleanDialogButtonOnClick += new BooleanDialogButton.DoOnBooleanDialogButtonOnClick(this.OnBooleanButtonOnClick);
			}
		}
	}

	protected void OnBooleanButtonOnClick(bool buttonValue)
	{
		if (buttonValue)
		{
			if (this.DoOnClickYes != null)
			{
				this.DoOnClickYes();
			}
		}
		else if (this.DoOnClickNo != null)
		{
			this.DoOnClickNo();
		}
		// The dialog closes after either answer, even when that answer's callback is null.
		SingletonBase<DialogManager>.Instance.CloseDialog();
	}

	protected override void DestroyDialog()
	{
		this.SubscribeToButtons(false);
		base.DestroyDialog();
	}

	public override void CloseDialogWithBackButton()
	{
		this.OnBooleanButtonOnClick(false);
	}
}
