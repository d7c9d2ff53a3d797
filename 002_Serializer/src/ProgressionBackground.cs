using UnityEngine;

/// <summary>
/// The menu backdrop behind a progression tree. It drifts a fraction of the way the tree is
/// scrolled (parallax) and goes back to where it started when the player leaves the tree.
/// </summary>
public class ProgressionBackground : MonoBehaviour
{
	/// <summary>The share of the tree's movement the backdrop follows.</summary>
	[SerializeField]
	private float _parallax = 0.2f;

	private Vector3 _startPosition;
	private bool _started;

	/// <summary>Places the backdrop for the tree moved by the given offset from where it was shown.</summary>
	public void Follow(Vector3 treeOffset)
	{
		if (!_started)
		{
			_startPosition = transform.position;
			_started = true;
		}
		transform.position = _startPosition + treeOffset * _parallax;
	}

	public void ResetPosition()
	{
		if (_started)
		{
			transform.position = _startPosition;
			_started = false;
		}
	}
}
