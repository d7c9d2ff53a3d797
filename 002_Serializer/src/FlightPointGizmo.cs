/*
 * Draws editor spheres at the object's position: an idle sphere in every gizmo pass, and a larger
 * one while the object is selected.
 */
using UnityEngine;

public class FlightPointGizmo : MonoBehaviour
{
	public float IdleRadius = 5f;
	public Color IdleColor = Color.white;
	public float SelectedRadius = 10f;
	public Color SelectedColor = Color.red;

	public void OnDrawGizmos ()
	{
		Gizmos.color = IdleColor;
		Gizmos.DrawSphere (transform.position, IdleRadius);
	}

	public void OnDrawGizmosSelected ()
	{
		Gizmos.color = SelectedColor;
		Gizmos.DrawSphere (transform.position, SelectedRadius);
	}
}
