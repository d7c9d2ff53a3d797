/*
 * Dialog with no content of its own: it queues itself to show and closes on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class TicketPackDialog : Dialog<TicketPackDialog> {
	public void Show() {
		DialogManager.Instance.QueueDialog(this);
	}

	public void OnClickClose() {
		DialogManager.Instance.CloseDialog();
	}
}
