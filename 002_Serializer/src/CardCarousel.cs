/*
 * Drives a ring carousel of sport and event cards built on RingViewBehavior. CreateList configures
 * each card and its first-time-flow unlock time and makes this object the ring's listener, so
 * ItemSelected runs when the centered card changes. Selection updates card states, button draw
 * order and a countdown after which the menu background follows the centered card. Minimize and
 * Maximize animate ring height, parent position and opacity through Resize.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class CardCarousel : RingViewBehavior, RingViewBehavior.Listener
{

	#region Variables

	[SerializeField]
	private MainMenu2 menu;
	[SerializeField]
	private List<CardCarouselItem> Cards;
	[SerializeField]
	private GameObject ButtonContainer;
	[SerializeField]
	private AnimationCurve MinimizingCurve;
	[SerializeField]
	private AnimationCurve MaximizingCurve;
	/// <summary>
	/// Only MaxSize gets the 80 default; MinSize starts at 0 unless set in the inspector.
	/// </summary>
	[SerializeField]
	private int MinSize, MaxSize = 80;
	/// <summary>
	/// Target of the newest Resize; an older Resize stops once this no longer equals its own
	/// target. Stays -1 until the first resize.
	/// </summary>
	private int targetSize = -1;
	private int currentSize = -1;
	private GameObject _currentObject;
	private bool isMinimized = false;
	/// <summary>
	/// Seconds left before UpdateBackground applies the centered card's background; ItemSelected
	/// resets it to 0.6 and a card click zeroes it.
	/// </summary>
	private float timeUntilBGChange = 0.0f;
	[SerializeField]
	private AnimationCurve CardLockedStutter;
	#endregion //Variables

	private bool flipFlop = true;

	/// <summary>
	/// Defaults to index 0, then takes the first card matching both the last active sport and
	/// event; test reapplies card states after two seconds.
	/// </summary>
	public override void AfterStart() {
		_previousItem = -1;
		CurrentItem = 0;

		int i = 0;
		foreach (CardCarouselItem carouselItem in Cards) {
			if (carouselItem.SType == SingletonBase<GameManager>.Instance.lastActiveSports && carouselItem.EType == SingletonBase<GameManager>.Instance.lastActiveEvent) {
				CurrentItem = i;
				break;
			}
			i++;
		}
		Invoke("test", 2f);
	}
	public override void CreateList() {
		itemCount = Cards.Count;
		visibleItemCount = Cards.Count;
		ringWidth = Cards.Count * 32;

		foreach (CardCarouselItem card in Cards) {
			card.gameObject.AddComponent<Canvas>().overrideSorting = true;
			card.gameObject.GetComponent<Canvas>().sortingLayerName = "UI";
			card.Button.onClick.AddListener(() => OnClickCard(card));
			card.Button.transform.SetParent(ButtonContainer.transform);
			// A start year below the cutoff counts as unset: a finished flow gets a fixed start
			// date, an unfinished one starts now.
			if (SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowStarted.Year < 2017) {
				if (SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowDone) {
					SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowStarted = new System.DateTime(2017, 1, 1);
				} else {
					SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowStarted = SingletonBase<GameManager>.Instance.GetServerOrDeviceTime();
				}
			}
			// Cards with no first-time-flow entry unlock now; others unlock the stored hours after
			// the flow start, e.g. 5 hours after a 10:00 start is 15:00.
			System.DateTime targetCardUnlockTime = SingletonBase<GameManager>.Instance.GetServerOrDeviceTime();
			bool ftCardHasUnlockTimeTo = false;
			if (SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes.ContainsKey(card.SType.ToString())) {
				ftCardHasUnlockTimeTo = true;
				targetCardUnlockTime = SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowStarted.AddHours(SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes[card.SType.ToString()]);
			}
			card.Init(targetCardUnlockTime);
			card.UnlockingListener = (GoToItem);

			// CarouselTarget moves to this card when it needs more hours than the target and is
			// already unlocked, so a 2 h target with unlocked 3 h and 5 h cards ends on 5 h.
			if (ftCardHasUnlockTimeTo) {
				if (SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes.ContainsKey(SingletonBase<GameManager>.Instance.PlayerData.CarouselTarget)) {
					if (SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes.ContainsKey(card.SType.ToString())) {
						if (SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes[SingletonBase<GameManager>.Instance.PlayerData.CarouselTarget] < SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes[card.SType.ToString()]
							&& targetCardUnlockTime < SingletonBase<GameManager>.Instance.GetServerOrDeviceTime()) {
							SingletonBase<GameManager>.Instance.PlayerData.CarouselTarget = card.SType.ToString();
						}
					}
				}
			}
		}
		listener = this;
	}
	public override GameObject ObjectAtIndex(int index, bool loadIfNotInCache = true) {
		try {
			return Cards[index].gameObject;
		} catch (System.Collections.Generic.KeyNotFoundException) {
			return null;
		}
	}
	public override void ObjectHidden(GameObject item) {
		Debug.Log("Hidden");
	}
	public void ItemSelected(GameObject item, RingViewBehavior sender) {
		if (item == _currentObject) {
			return;
		}
		if (_currentObject != null) {
			_currentObject.GetComponent<CardCarouselItem>().Shorten();
		}
		_currentObject = item;

		UpdateCardStates();

		if (!isMinimized) {
			_currentObject.GetComponent<CardCarouselItem>().Heighten();
		}
		SetupButtonOrdering();
		timeUntilBGChange = 0.6f;
	}
	/// <summary>
	/// The selected card gets Select, its wrapped neighbours NextToSelected unless minimized, the
	/// rest Deselect; e.g. 5 cards with item 0 selected have neighbours 4 and 1.
	/// </summary>
	private void UpdateCardStates(float time = -1) {
		int selected = CurrentItem;
		int nextToSelected1 = CurrentItem + 1;
		if (nextToSelected1 >= Cards.Count) {
			nextToSelected1 = 0;
		}

		int nextToSelected2 = CurrentItem - 1;
		if (nextToSelected2 < 0) {
			nextToSelected2 = Cards.Count - 1;
		}

		for (int i = 0; i < Cards.Count; i++) {
			if (i == selected) {
				Cards[i].Select(-1f);
			} else if ((i == nextToSelected2 || i == nextToSelected1)) {
				if (isMinimized) {
					Cards[i].Deselect(-1f);
				} else {
					Cards[i].NextToSelected(-1f);
				}
			} else {
				Cards[i].Deselect(-1f);
			}
		}
	}

	public void OnEnable() {
		if (isMinimized) {
			// -MaxSize / 2 is integer division, e.g. 80 gives -40, the same y Resize uses for a
			// shrunk ring.
			transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, -MaxSize / 2, transform.parent.localPosition.z);
		}
		StartCoroutine(UpdateBackground());
		UpdateCardStates();
	}

	public void SetStart() {
		GoToItem(SingletonBase<GameManager>.Instance.PlayerData.CarouselTarget);
	}

	private void test() {
		UpdateCardStates();
	}

	public void Minimize() {
		// An inactive object cannot start the Resize coroutine, so requests are dropped then;
		// isMinimized drops repeated calls.
		if (!gameObject.activeInHierarchy) {
			return;
		}
		if (isMinimized) {
			return;
		}
		isMinimized = true;
		UpdateCardStates(0.8f);
		if (_currentObject != null) {
			_currentObject.GetComponent<CardCarouselItem>().Shorten(0.8f, false);
		}
		StartCoroutine(Resize(MinSize, 0.1f));
	}
	public void Maximize() {
		if (!gameObject.activeInHierarchy) {
			return;
		}
		if (!isMinimized) {
			return;
		}
		isMinimized = false;
		UpdateCardStates(0.8f);
		StartCoroutine(Resize(MaxSize, 0.8f));
		_currentObject.GetComponent<CardCarouselItem>().Heighten(0.8f, false);
	}

	/// <summary>
	/// Moves ringHeight, parent y and minObjectOpacity along MinimizingCurve toward y 0 when
	/// growing or -MaxSize/2 when shrinking; height 80 to 0 at curve value 0.5 gives 40. A newer
	/// Resize changing targetSize ends this loop, and only the still-current one snaps to the final
	/// values.
	/// </summary>
	IEnumerator Resize(int target, float opacity) {
		targetSize = target;
		currentSize = (int)ringHeight;
		float startOpacity = minObjectOpacity;
		float targetOpacity = startOpacity;
		float dOpacity = opacity - targetOpacity;

		float timer = 0f;
		float dWidth = target - currentSize;

		float startWidth = currentSize;
		float targetPosition = 0;
		if (target > currentSize) {
			targetPosition = 0;
		} else {
			targetPosition = - MaxSize / 2;
		}
		float startPosition = transform.parent.localPosition.y;
		float dPosition = targetPosition - startPosition;


		while (targetSize == target && target != (int)ringHeight) {
			ringHeight = startWidth + dWidth * MinimizingCurve.Evaluate(timer);
			transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, startPosition + dPosition * MinimizingCurve.Evaluate(timer), transform.parent.localPosition.z);
			minObjectOpacity = startOpacity + dOpacity * MinimizingCurve.Evaluate(timer);
			timer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		if (targetSize == target) {
			ringHeight = targetSize;
			transform.parent.localPosition = new Vector3(transform.parent.localPosition.x, targetPosition, transform.parent.localPosition.z);
		}
	}

	public void OnClickFlipFlop() {
		if (flipFlop) {
			this.Minimize();
		} else {
			this.Maximize();
		}
		flipFlop = !flipFlop;
	}

	/// <summary>
	/// Clicks that end a scroll drag are ignored. The centered card opens through the menu only
	/// when unlocked and gamePhase lies outside 8 to 29, else it stutters; other cards are scrolled
	/// to.
	/// </summary>
	private void OnClickCard(CardCarouselItem card) {
		if (_touchMovedEnoughToStartScrolling) {
			return;
		}
		if (Cards[CurrentItem] == card) {
			if (!card.Locked) {
				//det er første økt - bare klikk på andre kort skal funke før permakortet er opplåst
				if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase < 30 && SingletonBase<GameManager>.Instance.PlayerData.gamePhase > 7) {
					QuareNex.SimpleTransformScaling(card.transform, 0.5f, CardLockedStutter);
				} else {
					menu.OnClickCard(card);
					timeUntilBGChange = 0.0f;
				}
			} else {
				QuareNex.SimpleTransformScaling(card.transform, 0.5f, CardLockedStutter);
			}
		} else {
			GoToItem(card);
		}
	}
	GameObject GetCard(string target) {
		foreach (CardCarouselItem obj in Cards) {
			if (obj.SType.ToString() == target || obj.EType.ToString() == target) {
				return obj.gameObject;
			}
		}
		return null;
	}
	private void GoToItem(string target) {
		foreach (CardCarouselItem obj in Cards) {
			if (obj.SType.ToString() == target || obj.EType.ToString() == target) {
				GoToItem(obj);
				break;
			}
		}
	}
	/// <summary>
	/// Scans from the current index with wraparound; a card that is present cancels touches and
	/// moves there with 0.25 passed along, an absent one changes nothing.
	/// </summary>
	private void GoToItem(CardCarouselItem card) {
		int targetItem = CurrentItem;
		for (int i = 0; i < Cards.Count; i++) {
			if (Cards[targetItem] == card) {
				CancelAllTouches();
				GoToItem(targetItem, 0.25f);
				break;
			}
			targetItem++;
			if (targetItem >= Cards.Count) {
				targetItem = 0;
			}
		}
	}

	/// <summary>
	/// Each SetAsLast moves a button to the end of its siblings, leaving the selected button on
	/// top; 5 cards with item 0 end as 2, 3, 1, 4, 0.
	/// </summary>
	private void SetupButtonOrdering() {
		int selected = CurrentItem;

		SetNeighbours(2);
		SetNeighbours(1);
		SetAsLast(selected);
	}

	private void SetAsLast(int index) {
		Cards[index].Button.transform.SetAsLastSibling();
	}


	private void SetNeighbours(int diff) {
		int nextToSelected = CurrentItem;
		nextToSelected += diff;
		if (nextToSelected >= Cards.Count) {
			nextToSelected -= Cards.Count;
		}
		SetAsLast(nextToSelected);
		nextToSelected = CurrentItem;
		nextToSelected -= diff;
		if (nextToSelected < 0) {
			nextToSelected += Cards.Count;
		}
		SetAsLast(nextToSelected);
	}

	public override void TouchBegan(int id, Vector2 position) {
		base.TouchBegan(id, position);
	}

	/// <summary>
	/// Polls every frame; whenever the countdown reaches zero it applies the centered card's sport
	/// and event background and restarts the 0.6 s wait.
	/// </summary>
	IEnumerator UpdateBackground() {
		while (true) {
			if (timeUntilBGChange <= 0.0f) {
				MenuBackgroundScript.Instance.SetBackground(Cards[CurrentItem].SType, Cards[CurrentItem].EType);
				timeUntilBGChange = 0.6f;
			}
			timeUntilBGChange -= Time.deltaTime;
			yield return null;
		}
	}

	/// <summary>
	/// Moves the first card of this sport with event value 0 to index 0; earlier cards shift up one
	/// and CurrentItem is unchanged.
	/// </summary>
	public void SetCardAsFirst(SportsType stype)
	{
		int targetItem = -1;
		for (int i = 0; i < Cards.Count; i++)
		{
			if (Cards[i].SType == stype && (int)Cards[i].EType==0)
			{
				targetItem = i;
				break;
			}
		}
		CardCarouselItem ccItem = null;
		if (targetItem != -1)
		{
			ccItem = Cards[targetItem];
			Cards.RemoveAt(targetItem);
			Cards.Insert(0, ccItem);
		}
	}

    public void HighlightSelected()
    {
        SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();
        SingletonBase<FirstTimeFlowHighlighter>.Instance.Highlight(GetCard(SportsType.Football.ToString()).gameObject, Vector2.left, 10);
    }
}
