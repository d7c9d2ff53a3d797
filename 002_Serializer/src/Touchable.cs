using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Touchable version of UI.Text
/// </summary>
public class Touchable : Text
{

	/// <summary>
	/// Only forwards to Text.Awake, so the label behaves like a plain Text.
	/// </summary>
	protected override void Awake() {
		base.Awake();
	}
}
