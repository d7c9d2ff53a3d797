/*
 * Queues this second skin-customization dialog through the shared DialogManager when shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeSkinP2Dialog : Dialog<CustomizeSkinP2Dialog>
{
    public void Show(CarID character) 
    {
        DialogManager.Instance.QueueDialog(this);
    }
}
