/*
 * Dialog announcing gained upgrade points. Show builds the thumbnail and the localized count from
 * a two-value array, then queues the dialog. ShowRoutine hides the close button and the elements
 * and plays the in-animation. It then staggers the entrances 0.05 s apart and shows the button
 * once all of them complete.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;
using Utils;
using System.Collections;

public class UpgradePointGainedDialog : Dialog<UpgradePointGainedDialog>
{
	[SerializeField]
	protected GameObject CarThumbnail;
	[SerializeField]
	Button _closeButton;
	[SerializeField]
	Text text;
	public void Show(int[] arr)
	{
		// arr must hold at least two values: arr {2, 5} gives the sprite key "upgradepoint5_2" and
		// passes "5" into the localized text.
		Sprite sprite1 = SingletonBase<AssetManager>.Instance.GetSprite("upgradepoint" + arr[1].ToString() + "_" + arr[0].ToString());
		text.text = SingletonBase<LocalizationManager>.Instance.GetFormattedString("x_upgrade_points_gained", new string[] { arr[1].ToString() });
		CarThumbnail.GetComponent<Image>().sprite = sprite1;
		// Sizes the thumbnail to the sprite's pixel rect rather than the prefab's size.
		CarThumbnail.GetComponent<RectTransform> ().sizeDelta = new Vector2 (sprite1.rect.width, sprite1.rect.height);

		SingletonBase<DialogManager>.Instance.QueueDialog(this);
	}

	protected override IEnumerator ShowRoutine()
	{
		if (!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(true);
		}
		_closeButton.gameObject.SetActive(false);
		_closeButton.interactable = false;
		AnimatedElement[] animatedElements = GetComponentsInChildren<AnimatedElement>(true);
		int completedAnimations = 0;
		for (int i = 0; i < animatedElements.Length; i++)
		{
			animatedElements[i].gameObject.SetActive(false);
		}
		if (_inAnimation != null)
		{
			yield return StartCoroutine(_inAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform));
		}
		// The coroutine ends right after starting these; the shared counter enables the button
		// when the last callback fires.
		for (int j = 0; j < animatedElements.Length; j++)
		{
			StartCoroutine(animatedElements[j].GetInAnimation(j * .05f, null, null, () => {
				completedAnimations++;
				if (completedAnimations >= animatedElements.Length)
				{
					_closeButton.gameObject.SetActive(true);
					_closeButton.interactable = true;
				}
			}));
		}
	}
}
