using UnityEngine;

/// <summary>
/// The casino drone: the coin shop and the prize machine side by side.
/// </summary>
public class ShopMenuHandler : MonoBehaviour
{
	[SerializeField]
	private GameObject _shop;
	[SerializeField]
	private GameObject _prizeMachine;

	public void HideShopAndShowJustPrizeMachine()
	{
		_shop.SetActive(false);
		_prizeMachine.SetActive(true);
	}
}
