using System.Collections.Generic;

/// <summary>
/// Notices for the player that wait for the menu: the menu polls CheckNotices every frame, and the
/// oldest notice shows in an OK dialog once no other dialog is open.
/// </summary>
public class MessageManager : SingletonBase<MessageManager>
{
	private Queue<string> _notices = new Queue<string>();

	public void AddNotice(string message)
	{
		_notices.Enqueue(message);
	}

	public void CheckNotices()
	{
		if (_notices.Count == 0 || SingletonBase<DialogManager>.Instance.IsShowingDialog)
		{
			return;
		}
		SingletonBase<DialogManager>.Instance.GetDialog<OkDialog>().Show(_notices.Dequeue());
	}
}
