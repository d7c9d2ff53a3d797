/*
 * Queues this in-app purchase dialog through the shared DialogManager when shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPDialog : Dialog<IAPDialog>
{
	public void Show() 
    {
		DialogManager.Instance.QueueDialog(this);
    }
}
