/*
 * On Start, makes the attached Canvas override inherited sorting and apply the serialized sorting
 * layer, "UI" by default, and sorting order.
 */
using UnityEngine;

public class SetCanvasSorting : MonoBehaviour {

    [SerializeField]
    private int _sortingOrder;

    [SerializeField]
    private string _sortingLayer = "UI";

	// Use this for initialization
	private void Start ()
    {
        Canvas canvas = GetComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingLayerName = _sortingLayer;
        canvas.sortingOrder = _sortingOrder;
	}
}
