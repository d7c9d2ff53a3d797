/*
 * Applies a sorting layer name and order to this object's renderer once, at Start.
 */
using UnityEngine;

/// <summary>
/// Custom sorting layer.
/// </summary>
public class CustomSortingLayer : MonoBehaviour 
{
	public string layerName = "ArenaObjects";
	public int order;

	void Start () 
	{
		var renderer = GetComponent<Renderer>();
		renderer.sortingLayerName = layerName;
		renderer.sortingOrder = order;
	}
}
