/*
 * Serializable anchor box for a RectTransform, holding min and max on each axis. The default
 * constructor gives a full 0-to-1 stretch.
 */
using System;
using UnityEngine;

[Serializable]
public class RectTransformAnchors
{
	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;

	public RectTransformAnchors()
	{
		xMin = 0f;
		xMax = 1f;
		yMin = 0f;
		yMax = 1f;
	}

	/// <summary>
	/// The Vector4 components are read in the order (xMin, xMax, yMin, yMax). AsVector4 packs them
	/// in the same order, so the two round-trip.
	/// </summary>
	public RectTransformAnchors(Vector4 anchorPoints)
	{
		xMin = anchorPoints.x;
		xMax = anchorPoints.y;
		yMin = anchorPoints.z;
		yMax = anchorPoints.w;
	}

	public RectTransformAnchors(float xmin, float xmax, float ymin, float ymax)
	{
		xMin = xmin;
		xMax = xmax;
		yMin = ymin;
		yMax = ymax;
	}

	public Vector4 AsVector4()
	{
		return new Vector4(xMin, xMax, yMin, yMax);
	}
}
