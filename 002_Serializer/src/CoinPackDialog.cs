using UnityEngine;

/// <summary>
/// The coin packs on sale; the prefab holds the packs, so showing it only queues it.
/// </summary>
public class CoinPackDialog : Dialog<CoinPackDialog>
{
	public void Show()
	{
		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}
}
