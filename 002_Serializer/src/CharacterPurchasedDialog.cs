/*
 * Dialog announcing a purchased character. Show fills in the portrait, the thumbnail and the
 * localized name for a car id, then queues the dialog. ShowRoutine later hides those parts and
 * plays the panel's in-animation. It then starts every AnimatedElement's staggered entrance,
 * including inactive ones, and reveals the button only after all of them report completion.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using Utils;
using System.Collections;

public class CharacterPurchasedDialog : Dialog<CharacterPurchasedDialog>
{
	[SerializeField]
	protected Text CharacterName;
	[SerializeField]
	protected Image _characterPortrait;
	[SerializeField]
	protected GameObject CarThumbnail;
	[SerializeField]
	protected Button _button;

	[SerializeField] private PotraitEntry[] _potraits;
	#region Public API
	public void Show(int carId)
	{
		Sprite potrait = null;
		Sprite thumb = null;

		// The first entry whose CharcterID, cast to int, equals carId wins; with no match the
		// sprites already on the prefab stay as they are.
		for (int i = 0; i < _potraits.Length; i++)
		{
			if ((int)_potraits[i].CharcterID == carId)
			{
				potrait = _potraits[i].Potrait;
				thumb = _potraits[i].Thumb;
				break;
			}
		}
		if (potrait != null)
		{
			_characterPortrait.sprite = potrait;
		}
		if (thumb != null)
		{
			CarThumbnail.GetComponent<Image>().sprite = thumb;
		}

		CharacterName.text = SingletonBase<LocalizationManager>.Instance.GetString(SingletonBase<GameManager>.Instance.GetCar(carId).localizationKey);
		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}

	protected override IEnumerator ShowRoutine()
	{
		if (!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(true);
		}
		CharacterName.gameObject.SetActive(false);
		_characterPortrait.gameObject.SetActive(false);
		CarThumbnail.gameObject.SetActive(false);
		_button.gameObject.SetActive(false);

		_button.interactable = false;

		if (_inAnimation != null)
		{
			yield return StartCoroutine(_inAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform));
		}
		// All the completion callbacks share this counter. Delays are i × 0.15 s, so four elements
		// start at 0, 0.15, 0.3 and 0.45 s, and the button appears when the fourth finishes. With
		// no elements the loop never runs and the button stays hidden.
		int animationsCompleted = 0;
		AnimatedElement[] animatedElements = GetComponentsInChildren<AnimatedElement>(true);
		for (int i = 0; i < animatedElements.Length; i++)
		{
			StartCoroutine(animatedElements[i].GetInAnimation(i * .15f, null, null, () =>
			{
				animationsCompleted++;
				if (animationsCompleted >= animatedElements.Length)
				{
					_button.gameObject.SetActive(true);
					_button.interactable = true;
				}
			}));
		}
		// The routine ends after one frame and does not wait for the element animations started
		// above.
		yield return null;
	}
#endregion
}
