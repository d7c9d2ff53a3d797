using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The speech bubble of the bobblehead mascot, showing the promotion it presents.
/// </summary>
public class BobbleheadBubble : MonoBehaviour
{
	[SerializeField]
	private Text _text;

	/// <summary>The promotion shown.</summary>
	public Utils.PromotionItem item;

	public void Refresh(Utils.PromotionItem promotionItem)
	{
		item = promotionItem;
		_text.text = SingletonBase<LocalizationManager>.Instance.GetString(promotionItem.textKey);
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
