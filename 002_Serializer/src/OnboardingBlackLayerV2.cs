using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's dark overlay, asked for by code: each object added to the highlight gets its own
/// canvas sorted one above the layer, so it shows and takes clicks over the dark; the layer is dark
/// only while something is highlighted.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class OnboardingBlackLayerV2 : SingletonBase<OnboardingBlackLayerV2>
{
	private List<GameObject> _highlighted = new List<GameObject>();

	public void AddToHighlight(GameObject objectToHighlight)
	{
		Canvas layerCanvas = GetComponent<Canvas>();
		Canvas canvas = objectToHighlight.GetComponent<Canvas>();
		if (canvas == null)
		{
			canvas = objectToHighlight.AddComponent<Canvas>();
		}
		canvas.overrideSorting = true;
		canvas.sortingLayerName = layerCanvas.sortingLayerName;
		canvas.sortingOrder = layerCanvas.sortingOrder + 1;
		// A nested canvas needs its own raycaster to receive clicks.
		if (objectToHighlight.GetComponent<GraphicRaycaster>() == null)
		{
			objectToHighlight.AddComponent<GraphicRaycaster>();
		}
		_highlighted.Add(objectToHighlight);
		SetDark(true);
	}

	public void ResetHighlight()
	{
		foreach (GameObject highlighted in _highlighted)
		{
			if (highlighted == null)
			{
				continue;
			}
			// The raycaster goes before the canvas it requires.
			GraphicRaycaster raycaster = highlighted.GetComponent<GraphicRaycaster>();
			if (raycaster != null)
			{
				DestroyImmediate(raycaster);
			}
			Canvas canvas = highlighted.GetComponent<Canvas>();
			if (canvas != null)
			{
				DestroyImmediate(canvas);
			}
		}
		_highlighted.Clear();
		SetDark(false);
	}

	private void SetDark(bool dark)
	{
		Image layer = GetComponent<Image>();
		if (layer != null)
		{
			layer.enabled = dark;
		}
	}
}
