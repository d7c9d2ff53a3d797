/*
 * Base for queued dialogs whose show and close steps are coroutines that play optional in and out
 * animations on the transform of the first DialogElement child. Closing waits for the
 * out-animation, then calls DestroyDialog, which subclasses override to run extra work before the
 * object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public abstract class Dialog : MonoBehaviour
{
	[SerializeField]
	protected AnimationScriptable _inAnimation;
	[SerializeField]
	protected AnimationScriptable _outAnimation;
	protected virtual void Awake()
	{
	}
	public virtual IEnumerator GetShowRoutine()
	{
		return ShowRoutine();
	}
	public virtual IEnumerator GetCloseRoutine()
	{
		return CloseRoutine();
	}
	protected virtual IEnumerator ShowRoutine()
	{
		// The object is activated first because Unity cannot start coroutines on an inactive
		// GameObject.
		if (!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(true);
		}
		if (_inAnimation != null)
		{
			yield return StartCoroutine(_inAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform));
		}
		yield return null;
	}
	protected virtual IEnumerator CloseRoutine()
	{
		if (_outAnimation != null)
		{
			yield return StartCoroutine(_outAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform));
		}
		DestroyDialog();
	}
	protected virtual void DestroyDialog()
	{
		Destroy(gameObject);
	}
	/// <summary>Shows the dialog with sample content, for trying it out.</summary>
	public virtual void TestDialog()
	{
	}
	public virtual void CloseDialogWithBackButton()
	{
		SingletonBase<DialogManager>.Instance.CloseDialog();
	}
}
