using UnityEngine;

/// <summary>
/// The preview next to an upgrade marker of the character upgrade menu: it shows the skin the
/// upgrade unlocks once maxed. Tapping the marker of the preview already shown closes it.
/// </summary>
public class UpgradePopup : MonoBehaviour
{
	/// <summary>Which upgrade is previewed ("mass", "speed", "handling"), or "" for none.</summary>
	public string shownUpgrade = "";

	[SerializeField]
	private Transform _previewSlot;

	private GameObject _preview;

	/// <summary>
	/// Shows the preview at the marker with the given thumbnail, which the popup then owns.
	/// Returns false, showing nothing, when that upgrade is already shown.
	/// </summary>
	public bool Initialize(GameObject upgradePoint, GameObject thumbnail, string upgrade)
	{
		if (shownUpgrade == upgrade)
		{
			return false;
		}

		if (_preview != null)
		{
			Destroy(_preview);
		}
		_preview = thumbnail;
		_preview.transform.SetParent(_previewSlot, false);
		_preview.transform.localPosition = Vector3.zero;

		transform.position = upgradePoint.transform.position;
		gameObject.SetActive(true);
		shownUpgrade = upgrade;
		return true;
	}
}
