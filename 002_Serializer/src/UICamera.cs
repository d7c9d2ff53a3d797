using UnityEngine;

/// <summary>
/// Marks the camera that draws the menus' UI, so touch areas can map screen touches through it.
/// </summary>
[RequireComponent(typeof(Camera))]
public class UICamera : SingletonBase<UICamera>
{
	public Camera GetUICamera()
	{
		return GetComponent<Camera>();
	}
}
