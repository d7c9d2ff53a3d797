/*
 * Queues this data-erasure confirmation dialog through the shared DialogManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmDataErasureDialog : Dialog<ConfirmDataErasureDialog>
{
	public void Show() 
    {
		DialogManager.Instance.QueueDialog(this);
    }
}
