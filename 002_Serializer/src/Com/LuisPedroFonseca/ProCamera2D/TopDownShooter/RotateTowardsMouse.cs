using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter {
	/// <summary>
	/// This is a project specific script for rotating the hammer
	/// image to face towards the location of the mouse.
	/// </summary>
	public class RotateTowardsMouse : MonoBehaviour {

		// Ease the transition
		public float Ease = .15f;

		// Cached transform for performance
		private Transform _transform;

		void Awake() {
			_transform = transform;
		}

		void Update() {
			var mousePosition = Input.mousePosition;
			var mouseScreenPointV3 = Camera.main.WorldToScreenPoint( _transform.localPosition );
			var direction = new Vector2(mousePosition.x - mouseScreenPointV3.x, mousePosition.y - mouseScreenPointV3.y );
			var angle = Mathf.Atan2( direction.y, direction.x )*Mathf.Rad2Deg;
			// Ease is the Slerp fraction per frame, so 0.15 closes 15% of the remaining angle each
			// Update, which makes turn speed depend on frame rate.
			_transform.rotation = Quaternion.Slerp( _transform.rotation, Quaternion.Euler( 0, -angle, 0 ), Ease );
		}
	}
}
