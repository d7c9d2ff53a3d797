/*
 * Makes its Button close the nearest IAPSlot on this object or its parents.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class CloseIAPSlotButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => OnCloseIAPSlotButtonOnClick());
    }

    void OnCloseIAPSlotButtonOnClick()
    {
        GetComponentInParent<IAPSlot>().CloseIAPSlot();
    }
}
