using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns an offer dialog down: closes the dialog open now.
/// </summary>
[RequireComponent(typeof(Button))]
public class CloseSpecialOfferButton : MonoBehaviour
{
	/// <summary>Where the offer was opened from.</summary>
	public string Location { get; set; }

	private void Start()
	{
		GetComponent<Button>().onClick.AddListener(OnClickClose);
	}

	public void OnClickClose()
	{
		Debug.Log("Offer declined in " + Location);
		SingletonBase<DialogManager>.Instance.CloseDialog();
	}
}
