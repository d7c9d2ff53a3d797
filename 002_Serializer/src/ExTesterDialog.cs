/*
 * Test dialog whose Show and TestDialog only queue it with the DialogManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExTesterDialog : Dialog<ExTesterDialog>
{
	
	public void Show()
	{
		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}

	public override void TestDialog()
	{
		Show();
	}
}
