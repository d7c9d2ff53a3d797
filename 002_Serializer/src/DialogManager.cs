using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the game's modal dialogs one at a time. A dialog asked for while another is open waits in
/// the queue and opens when the one before it has closed.
/// </summary>
public class DialogManager : SingletonBase<DialogManager>
{
	[SerializeField]
	private Dialog[] _dialogs = new Dialog[0];

	private Queue<Dialog> _dialogQueue = new Queue<Dialog>();
	private Dialog _currentDialog;

	/// <summary>True while a dialog is open or one is waiting to open.</summary>
	public bool IsShowingDialog
	{
		get { return _currentDialog != null || _dialogQueue.Count > 0; }
	}

	private void OnEnable()
	{
		InputManager.KeyDown += OnKeyDown;
	}

	private void OnDisable()
	{
		InputManager.KeyDown -= OnKeyDown;
	}

	/// <summary>A new copy of the dialog's prefab, under the manager, for the caller to fill and queue.</summary>
	public T GetDialog<T>() where T : Dialog<T>
	{
		for (int i = 0; i < _dialogs.Length; i++)
		{
			if (_dialogs[i] is T)
			{
				GameObject dialogObject = Instantiate(_dialogs[i].gameObject, transform);
				return dialogObject.GetComponent<T>();
			}
		}
		Debug.LogError("DialogManager: no dialog of type " + typeof(T).Name);
		return null;
	}

	/// <summary>Shows the dialog now, or hides it until the dialogs before it have closed.</summary>
	public void QueueDialog(Dialog dialog)
	{
		_dialogQueue.Enqueue(dialog);
		if (_currentDialog == null)
		{
			ShowNextDialog();
		}
		else
		{
			dialog.gameObject.SetActive(false);
		}
	}

	/// <summary>Closes the open dialog; the next one in the queue opens once it has gone.</summary>
	public void CloseDialog()
	{
		if (_currentDialog == null)
		{
			return;
		}
		StartCoroutine(CloseDialogRoutine(_currentDialog));
	}

	private IEnumerator CloseDialogRoutine(Dialog dialog)
	{
		yield return StartCoroutine(dialog.GetCloseRoutine());
		if (_currentDialog == dialog)
		{
			_currentDialog = null;
			ShowNextDialog();
		}
	}

	private void ShowNextDialog()
	{
		if (_dialogQueue.Count == 0)
		{
			return;
		}
		_currentDialog = _dialogQueue.Dequeue();
		StartCoroutine(_currentDialog.GetShowRoutine());
	}

	/// <summary>The Android back key closes the open dialog the dialog's own way.</summary>
	private void OnKeyDown(InputManager.Keys key)
	{
		if (key == InputManager.Keys.AndroidBackButton && _currentDialog != null)
		{
			_currentDialog.CloseDialogWithBackButton();
		}
	}
}
