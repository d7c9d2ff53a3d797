/*
 * Draws the goal texture as an editor gizmo in a 63 by 100 rectangle centred on the object's
 * position, moving the rectangle's corner there before every draw.
 */
using UnityEngine;

public class GoalPlacement : MonoBehaviour
{
	#region Declaration Region

	[Header("Plane Settings")]

	[Header("Goal Gizmo")]
	public Texture2D img;

	[Header("Goal Base Settings")]
	public bool IsRedGoal = true;

	private Rect rect = new Rect( 0, 0, 63, 100 );

	#endregion

	#region Unity Region

	public void OnDrawGizmos()
	{
		UpdateSize();
		Gizmos.DrawGUITexture(rect, img);
	}

	#endregion

	#region Private Methods Region

	private void UpdateSize()
	{
		rect.x = transform.position.x - 31.5f;
		rect.y = transform.position.y - 50;
	}

	#endregion
}
