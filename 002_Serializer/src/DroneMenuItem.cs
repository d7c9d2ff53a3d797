using UnityEngine;

/// <summary>
/// A menu widget that flies into a slot of its DroneMenuHandler's layout and out of the screen in
/// its hide direction; it eases toward its target, faster with the handler's speed multiplier.
/// </summary>
public class DroneMenuItem : MonoBehaviour
{
	public enum Direction
	{
		Up,
		Down,
		Left,
		Right
	}

	public Direction hideDirection = Direction.Up;

	private DroneMenuHandler _handler;
	private Vector2 _target;
	private bool _moving;
	private bool _hiding;

	public void SetHandler(DroneMenuHandler handler)
	{
		_handler = handler;
	}

	public void MoveToPosition(int position)
	{
		gameObject.SetActive(true);
		_target = _handler.PositionVector(position);
		_hiding = false;
		_moving = true;
	}

	/// <summary>Flies off the screen in the hide direction, and is put away there.</summary>
	public void MoveToHide()
	{
		_target = (Vector2)transform.position + _handler.OffsetVector(this);
		_hiding = true;
		_moving = true;
	}

	private void Update()
	{
		if (!_moving)
		{
			return;
		}
		Vector2 position = Vector2.Lerp(transform.position, _target, Time.deltaTime * _handler.MoveSpeedMultiplier);
		if ((position - _target).magnitude < 1f)
		{
			position = _target;
			_moving = false;
		}
		transform.position = new Vector3(position.x, position.y, transform.position.z);
		if (!_moving && _hiding)
		{
			gameObject.SetActive(false);
		}
	}
}
