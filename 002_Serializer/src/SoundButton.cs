/*
 * A UI Button that adds click sounds, a pressed offset for its content and highlight, a material
 * swap while not interactable, and an event reporting interactability. DoStateTransition reacts
 * only when the selection state changes: entering Pressed plays the down sound and shifts content,
 * and leaving Pressed for Highlighted or Normal reverses the shifts and plays the up sound. Normal
 * and Disabled notify OnButtonInteractable listeners. Update keeps the highlight aligned with its
 * target each frame and swaps materials only on interactability transitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class SoundButton : Button,
	IBeginDragHandler,
	IEndDragHandler,
	IDragHandler
{
	public Vector2 contentOffset;
	public Vector2 onBtnDownHighlightOffset;
	/// <summary>
	/// _currentOffset is subtracted from the highlight's anchored position;
	/// _originalContentPosition is the content's resting spot captured in Start.
	/// </summary>
	private Vector2 _currentOffset, _originalContentPosition;
	public string onButtonDownSound;
	public string onButtonUpSound;
	public bool UseDifferentMaterialForDisabled;
	public Material DisabledMaterial;
	public GameObject highlightImageObj;
	public GameObject postionHighlightToAnotherObj;
	public bool positionHighlightToButton;
	public GameObject buttonContent;

	private SelectionState _previousState;
	/// <summary>
	/// Realtime of the last down sound, used to space the up sound after it.
	/// </summary>
	private float _downPressTime;

	private RectTransform _targetTransform;
	private RectTransform _highlightTransform;
	private bool disabledMaterialIsInUse;

	private const bool DISABLE_HIGHLIGHTS = true;

	/// <summary>
	/// Defaults of the offset fields are set in the constructor.
	/// </summary>
	public SoundButton()
	{
		onBtnDownHighlightOffset = new Vector2(0, 3);
		positionHighlightToButton = true;
		_currentOffset = Vector2.zero;
		// The empty handler keeps the event non-null from construction.
		OnButtonInteractable = state => { };
	}

	public delegate void DoOnButtonState(bool state);
	public event DoOnButtonState OnButtonInteractable;

	protected override void Start()
	{
		base.Start();
		highlightImageObj = null;
		if (highlightImageObj != null)
		{
			_highlightTransform = highlightImageObj.GetComponent<RectTransform>();
			if (postionHighlightToAnotherObj != null)
			{
				_targetTransform = postionHighlightToAnotherObj.GetComponent<RectTransform>();
			}
			else
			{
				_targetTransform = GetComponent<RectTransform>();
			}

			UnHighlight();
		}

		if (buttonContent != null)
		{
			_originalContentPosition = buttonContent.GetComponent<RectTransform>().anchoredPosition;
		}
	}

	private void Update()
	{
		if (_highlightTransform != null && positionHighlightToButton)
		{
			_highlightTransform.localScale = _targetTransform.localScale;
			_highlightTransform.anchorMin = _targetTransform.anchorMin;
			_highlightTransform.anchorMax = _targetTransform.anchorMax;
			// With the default press offset of (0, 3), a pressed button's highlight sits 3 units
			// below its target.
			_highlightTransform.anchoredPosition = _targetTransform.anchoredPosition - _currentOffset;
		}

		// disabledMaterialIsInUse makes the child-image search run only when interactability
		// flips, not every frame; inactive children are included, and restoring sets material to
		// null so each Image falls back to its default.
		if (UseDifferentMaterialForDisabled && DisabledMaterial != null)
		{
			if (!IsInteractable() && !disabledMaterialIsInUse)
			{
				Image[] images = GetComponentsInChildren<Image>(true);
				for (int i = 0; i < images.Length; i++)
				{
					if (images[i] != null)
					{
						images[i].material = DisabledMaterial;
					}
				}
				image.material = DisabledMaterial;
				disabledMaterialIsInUse = true;
			}
			else if (IsInteractable() && disabledMaterialIsInUse)
			{
				image.material = null;
				Image[] images = GetComponentsInChildren<Image>(true);
				for (int i = 0; i < images.Length; i++)
				{
					if (images[i] != null)
					{
						images[i].material = null;
					}
				}
				disabledMaterialIsInUse = false;
			}
		}
	}

	protected override void DoStateTransition(SelectionState state, bool instant)
	{
		if (state != _previousState)
		{
			switch (state)
			{
				case SelectionState.Pressed:
				{
					// Only with a down sound set does pressing reset the highlight animation and
					// apply the highlight offset; the content offset applies either way.
					if (!onButtonDownSound.Equals(string.Empty))
					{
						PlayButtonDownSound();
						ResetAnimation();
						OffsetHighlight();
					}
					OffsetContent();
					break;
				}
				case SelectionState.Highlighted:
				{
					if (_previousState == SelectionState.Pressed)
					{
						UnOffsetHighlight();
						if (!onButtonUpSound.Equals(string.Empty))
						{
							StartCoroutine(PlayButtonUpSound());
						}
						UnOffsetContent();
					}
					Highlight();
					break;
				}
				case SelectionState.Normal:
				{
					if (_previousState == SelectionState.Pressed)
					{
						UnOffsetHighlight();
						if (!onButtonUpSound.Equals(string.Empty))
						{
							StartCoroutine(PlayButtonUpSound());
						}
						UnOffsetContent();
					}
					UnHighlight();
					NotifyButtonStateListeners();
					break;
				}
				case SelectionState.Disabled:
				{
					NotifyButtonStateListeners();
					break;
				}
			}
		}
		// Recorded on every call so the next transition compares against the latest state.
		_previousState = state;
		base.DoStateTransition(state, instant);
	}

	private void NotifyButtonStateListeners()
	{
		if (OnButtonInteractable != null)
		{
			OnButtonInteractable(IsInteractable());
		}
	}

	/// <summary>
	/// Keeps at least 0.15 s of unscaled time between down and up sounds, e.g. a release 0.05 s
	/// after the press waits 0.10 s, one after 0.2 s plays at once.
	/// </summary>
	private IEnumerator PlayButtonUpSound()
	{
		float timeSinceDownPress = Time.realtimeSinceStartup - _downPressTime;
		float waitTime = 0.15f - timeSinceDownPress;
		if (waitTime > 0)
		{
			yield return StartCoroutine(CoroutineUtils.WaitForUnscaledSeconds(waitTime));
		}

		SingletonBase<AudioManager>.Instance.FXPlayOneShot(onButtonUpSound, true);
	}

	private void PlayButtonDownSound()
	{
		SingletonBase<AudioManager>.Instance.FXPlayOneShot(onButtonDownSound, true);
		_downPressTime = Time.realtimeSinceStartup;
	}


	#region Highlight & Holdable

	private void OffsetHighlight()
	{
		if (_highlightTransform != null)
		{
			_currentOffset = onBtnDownHighlightOffset;
		}
	}

	private void UnOffsetHighlight()
	{
		if (_highlightTransform != null)
		{
			_currentOffset = Vector2.zero;
		}
	}

	private void Highlight()
	{
		if (highlightImageObj != null)
		{
			highlightImageObj.SetActive(true);
		}
	}

	private void ResetAnimation()
	{
		if (highlightImageObj != null)
		{
			highlightImageObj.GetComponent<Animator>().SetTrigger("Reset");
		}
	}

	private void UnHighlight()
	{
		if (highlightImageObj != null)
		{
			highlightImageObj.SetActive(false);
		}
	}

	#endregion //Highlight & Holdable

	/// <summary>
	/// Offsets are applied from the position stored in Start, so repeated presses don't accumulate.
	/// </summary>
	private void OffsetContent()
	{
		if (buttonContent != null)
		{
			buttonContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(_originalContentPosition.x + contentOffset.x,
				_originalContentPosition.y + contentOffset.y);
		}
	}

	private void UnOffsetContent()
	{
		if (buttonContent != null)
		{
			buttonContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(_originalContentPosition.x,
				_originalContentPosition.y);
		}
	}

	/// <summary>
	/// Implementing the drag interfaces makes the event system deliver drags to this button rather
	/// than to a parent handler, and these empty bodies drop them.
	/// </summary>
	public void OnDrag(PointerEventData eventData)
	{

	}

	public void OnEndDrag(PointerEventData eventData)
	{

	}

	public void OnBeginDrag(PointerEventData eventData)
	{

	}
}
