/*
 * Dialog shown when the ticket maximum is reached; Show only queues it. ShowRoutine disables the
 * close button, hides the AnimatedElements and plays the in-animation. It then staggers the
 * element entrances 0.08 s apart and re-enables the button after the last one finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using Utils;
using System.Collections;

public class MaximumTicketsPurchasedDialog : Dialog<MaximumTicketsPurchasedDialog>
{
	[SerializeField]
	protected Button _closeButton;
	#region Public API
	public void Show(int TicketAmount)
	{
		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}
	#endregion

	protected override IEnumerator ShowRoutine()
	{
		_closeButton.interactable = false;
		// Without includeInactive this finds only the elements that are active at this moment.
		AnimatedElement[] animatedElements = GetComponentsInChildren<AnimatedElement>();
		for (int i = 0; i < animatedElements.Length; i++)
		{
			animatedElements[i].gameObject.SetActive(false);
		}
		if (!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(true);
		}
		if (_inAnimation != null)
		{
			yield return StartCoroutine(_inAnimation.AnimationRoutine(transform.GetComponentInChildren<DialogElement>().transform));
		}
		int completedAnimations = 0;
		for (int j = 0; j < animatedElements.Length; j++)
		{
			StartCoroutine(animatedElements[j].GetInAnimation(j * .08f, null, null, () => {
				completedAnimations++;
				if (completedAnimations >= animatedElements.Length)
				{
					_closeButton.interactable = true;
				}
			}));
		}
		yield return null;
	}
}
