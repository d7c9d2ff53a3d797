/*
 * Settings dialog that queues itself with the DialogManager on Show and closes the current dialog
 * on close click.
 */
using UnityEngine;
using UnityEngine.UI;

public class GeneralSettingsDialog : Dialog<GeneralSettingsDialog>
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
