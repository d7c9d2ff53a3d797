/*
 * Asset for a single offer: its id is matched against the saved current offer id, OfferRotator
 * instantiates its prefab, and its anchors size that instance inside the offer container.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "OfferBase", menuName = "Offers/OfferBase")]
public class OfferBase : ScriptableObject {
	[SerializeField] private string _id;
    [SerializeField] private GameObject _offerPrefab;
	[SerializeField] private RectTransformAnchors _canvasAnchors;

	public string Id {
		get { return _id; }
	}

    public GameObject OfferPrefab {
        get { return _offerPrefab; }
    }

	public RectTransformAnchors CanvasAnchors {
		get { return _canvasAnchors; }
	}
}
