using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that buys one pack straight away, without opening the shop.
/// </summary>
[RequireComponent(typeof(Button))]
public class IAPSlotDirectBuy : MonoBehaviour
{
	[SerializeField]
	private SKUEnum _product;

	/// <summary>Where the offer was opened from, for the purchase's record.</summary>
	public string Location { get; set; }

	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(OnClickBuy);
	}

	public void OnClickBuy()
	{
		SingletonBase<NewIAPSetup.IAPManager>.Instance.BuyProduct(_product, Location);
	}
}
