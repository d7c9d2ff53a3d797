using UnityEngine;

/// <summary>
/// The shop's slots: placed by the layout's anchor points when the shop opens; the slot open
/// full screen is the active one, closed when the shop closes.
/// </summary>
public class NewIAPShop : MonoBehaviour
{
	[SerializeField]
	private IapLayoutScriptable _layout;

	public IAPSlot ActiveSlot { get; set; }

	public void OpenSlots()
	{
		IAPSlot[] slots = GetComponentsInChildren<IAPSlot>(true);
		for (int i = 0; i < slots.Length; i++)
		{
			if (_layout != null && i < _layout.AnchorPoints.Length)
			{
				slots[i].SetAnchorPoints(_layout.AnchorPoints[i], Vector2.zero, Vector2.zero);
			}
			slots[i].gameObject.SetActive(true);
		}
	}

	public void CloseSlots()
	{
		if (ActiveSlot != null)
		{
			ActiveSlot.CloseIAPSlot();
		}
	}
}
