using UnityEngine;

/// <summary>
/// The EU player's choices about the data the game keeps (erasure, consent); the prefab holds the
/// buttons, so showing it only queues it.
/// </summary>
public class DataRequestDialog : Dialog<DataRequestDialog>
{
	public void Show()
	{
		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}
}
