/*
 * Turns clicks on the attached Button into a parameterless event. The event starts with an empty
 * delegate, so raising it with no subscribers does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ValueDialogButton : MonoBehaviour {
	public delegate void DoOnValueDialogButtonOnClick();

	public event DoOnValueDialogButtonOnClick OnValueDialogButtonOnClick = () => {};

	/// <summary>
	/// Subclasses that override this must call the base method, or clicks are never forwarded.
	/// </summary>
	protected virtual void Awake() {
		this.GetComponent<Button>().onClick.AddListener(() => { NotifyOnClick(); });
	}

	protected virtual void NotifyOnClick() {
		if (this.OnValueDialogButtonOnClick != null) {
			this.OnValueDialogButtonOnClick();
		}
	}
}
