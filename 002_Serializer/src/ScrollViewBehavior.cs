using UnityEngine;
using UnityEngine.UI;
using CalbeDex;

/// <summary>
/// Abstract carousel along one axis. Item i rests at _springLength + i * distanceBetweenItems, and
/// the item at _currentPosition is centred. Subclasses supply items through CreateList,
/// ObjectAtIndex and ObjectHidden.
/// </summary>
public abstract class ScrollViewBehavior : TouchArea 
{
    public enum ListType
	{
		Helmets,
		Cars,
		Levels
	}
	
	private enum ScrollState
	{
		None,
		Sliding,
		CameraMoving,
		EnteringSpring,
		ReturningSpring
	}

    private const float MAX_SCROLL_SWIPING_DELTA = 60f;

    private const float INPUT_CONTROL_MULTIPLIER = 10f;
 
	// My scroll views are 2D horizontal or vertical scroll views. This var controls behavior.
	public bool vertical;

    public bool snapToClosest = true;

    public bool repeating = true;

    // Scale for items, overrides size defined in prefab
    public float itemScaleFactor = 1f;

    public float minObjectScale = 0.5f;

    public float minObjectOpacity = 1f;

	// Distance from this object at whitch scroll view can show items. Everything further away will be hidden.
	public float distanceItemVisible = 100f;

	// This and other parameters define the way scroll views get smaller as items get further away from center
	public float scalingMaxDistance = 100f;

    public float scalingMinDistance = 50f;

    public float distanceBetweenItems = 70f;

    [HideInInspector]
    public float fullScrollingLength;

    public bool inputControlEnabled;

    public float inputControlSpeed = 600f;
	 
	public Listener listener;
        
    public Text currentItemName;

    private bool _inputUsed;

    private bool _touchEndedThisFrame;

    private float _previousInput;

    protected int itemCount;

    private int _currentItem;

    private int _previousItem = -1;

    private float _scrollMinPosition;

    private float _scrollMaxPosition;

    private float _fullScrollingLength;

    /// <summary>
    /// -2 means no touch is tracked and -1 is the mouse, so gamepad input is read only while this
    /// is below -1.
    /// </summary>
    private int _currentTouchIndex = -2;

    protected bool _touchMovedEnoughToStartScrolling;

    private float _springLength = 30f;

    private float _distanceToStartScrolling = 3f;

    private float _swipingDelta;

    private int _deltaDataCount;

    private ScrollState _scrollState;

    private float _swipeStartPosition;

    private float _swipeStartListPosition;

    private float _swipeLastPosition;

    private float _cameraMoveTimePosition;

    private float _cameraMoveTime;

    private float _cameraStartingPosition;

    private float _cameraMovementLength;

    private float _cameraMovementPosition;

    /// <summary>
    /// Matches the default _springLength, so item 0 starts centred.
    /// </summary>
    private float _currentPosition = 30f;

    private float _snapSpeed = 1f;

    private bool _fingerIdleCounterEnabled;

    private int _fingerIdleCounter;

    public int CurrentItem
    {
        get
        {
            return _currentItem;
        }
        set
        {
            // Jumps without animation. Out-of-range values clamp to 0..itemCount-1, and with
            // itemCount 0 this gives 0.
            int maxValue = itemCount - 1;
            int num = Mathf.Min(maxValue, value);
            num = Mathf.Max(num, 0);
            _currentItem = num;
            _currentPosition = _springLength + num * distanceBetweenItems;
            UpdateDelegate();
            UpdateItemPositions();
        }
    }

    public int ItemCount
    {
        get
        {
            return itemCount;
        }
    }

    public float SpringLength
    {
        get
        {
            return _springLength;
        }
        set
        {
            _springLength = value;
            _scrollMinPosition = _springLength;
            _scrollMaxPosition = _fullScrollingLength + _springLength;
        }
    }

    private void Start()
	{
		CreateList();
		ItemCountChanged();
	}

    protected void ItemCountChanged()
    {
        // With 5 items spaced 70 apart this is 280, so positions run from 30 to 310 with the
        // default spring.
        _fullScrollingLength = (itemCount - 1) * distanceBetweenItems;
        _scrollMinPosition = _springLength;
        _scrollMaxPosition = _fullScrollingLength + _springLength;
    }

	public override void ScrollUpdate()
	{
		float num = 0f;
		// Skipped in the frame a touch ended, so the Sliding or spring state set by the release is
		// not overwritten before it runs.
		if (inputControlEnabled && _currentTouchIndex < -1 && !_touchEndedThisFrame)
		{
			num = Input.GetAxis("HorizontalP1");
			if (num == 0f)
			{
				num = Input.GetAxis("HorizontalP2");
			}
			bool flag = false;
			num = -num;
			// Steps only on the frame the axis goes from 0 to full deflection. Partial deflection
			// falls through to continuous scrolling below.
			if (_previousInput == 0f && num == 1f)
			{
				int num2 = (_currentItem >= itemCount - 1) ? 0 : (_currentItem + 1);
				GoToItem(num2);
				flag = true;
			}
			else if (_previousInput == 0f && num == -1f)
			{
				int num3 = (_currentItem <= 0) ? (itemCount - 1) : (_currentItem - 1);
				GoToItem(num3);
				flag = true;
			}
			// Shoulder buttons repeat while held, but only once each 0.2 s move finishes, and only
			// while the stick is idle.
			if (num == 0f && _scrollState != ScrollState.CameraMoving)
			{
				if (Input.GetButton("R1R2P1") || Input.GetButton("R1R2P2"))
				{
					int num4 = (_currentItem <= 0) ? (itemCount - 1) : (_currentItem - 1);
					GoToItem(num4);
					flag = true;
				}
				else if (Input.GetButton("L1L2P1") || Input.GetButton("L1L2P2"))
				{
					int num5 = (_currentItem >= itemCount - 1) ? 0 : (_currentItem + 1);
					GoToItem(num5);
					flag = true;
				}
			}
			if (!flag && num != 0f)
			{
				_currentPosition += num * inputControlSpeed * Time.deltaTime;
                // Kept as a velocity so releasing the stick coasts via Sliding.
                _swipingDelta = num * (inputControlSpeed / INPUT_CONTROL_MULTIPLIER) * Time.deltaTime;

                _inputUsed = true;
				_scrollState = ScrollState.None;
				if (_currentPosition < _scrollMinPosition)
				{
					if (repeating)
					{
						// The wrap period is one spacing longer than the item span, so the
						// last-to-first gap equals the others: 280 + 70 = 350 for 5 items.
						_currentPosition += _fullScrollingLength + distanceBetweenItems;
					}
					else
					{
						// Rubber band: up to 200 units of overshoot map through a quarter sine
						// onto at most _springLength. For example, 100 over gives sin(0.785) * 30
						// ≈ 21.
						float num6 = Mathf.Min(Mathf.Abs((_currentPosition - _scrollMinPosition) / 200f), 1f);
						float d = Mathf.Sin(num6 * 1.57079637f) * _springLength;
						_currentPosition = _scrollMinPosition - d;
					}
				}
				else if (_currentPosition > _scrollMaxPosition)
				{
					if (repeating)
					{
						_currentPosition -= _fullScrollingLength + distanceBetweenItems;
					}
					else
					{
						float num7 = Mathf.Min(Mathf.Abs((_currentPosition - _scrollMaxPosition) / 200f), 1f);
						float d2 = Mathf.Sin(num7 * 1.57079637f) * _springLength;
						_currentPosition = _scrollMaxPosition + d2;
					}
				}
			}
			else if (_inputUsed)
			{
				_inputUsed = false;
				_scrollState = ScrollState.Sliding;
			}
			_previousInput = num;
		}
        if (repeating)
        {
            // Rounds to the nearest item. For example, position 135 gives 105 / 70 + 0.5 = 2.0,
            // which is item 2. Just below item 0, e.g. -50 / 70 + 0.5 = -0.21, floors to -1 and
            // becomes the last item.
            float num8 = Mathf.Floor(_currentPosition - _springLength) / distanceBetweenItems + 0.5f;
            int num9;
            if (num8 < 0f)
            {
                num9 = (int)Mathf.Floor(num8);
                if (num9 < 0)
                {
                    num9 += itemCount;
                }
            }
            else
            {
                num9 = (int)num8;
            }

            // Folds the index itemCount, reached between the last item and the wrap point, back to
            // 0.
            _currentItem = num9 % itemCount;
        }
        else
        {
            _currentItem = Mathf.Max((int)(Mathf.Floor(_currentPosition - _springLength) / distanceBetweenItems + 0.5f), 0);
        }

        if (_scrollState == ScrollState.Sliding)
		{
			if (_swipingDelta < 0f && _currentPosition < _scrollMinPosition)
			{
				if (repeating)
				{
					_currentPosition += _fullScrollingLength + distanceBetweenItems;
				}
				else
				{
					_scrollState = ScrollState.EnteringSpring;
				}
			}
			else if (_swipingDelta > 0f && _currentPosition > _scrollMaxPosition)
			{
				if (repeating)
				{
					_currentPosition -= _fullScrollingLength + distanceBetweenItems;
				}
				else
				{
					_scrollState = ScrollState.EnteringSpring;
				}
			}
			else
			{
				_currentPosition += _swipingDelta * Time.deltaTime * MAX_SCROLL_SWIPING_DELTA;
				// Decays the fling by about 3 per second of its value; once below _snapSpeed the
				// list snaps.
				_swipingDelta -= _swipingDelta * Time.deltaTime * 3f;
				if (snapToClosest && Mathf.Abs(_swipingDelta) < _snapSpeed)
				{
					GoToItem(_currentItem);
				}
			}
		}
		else if (_scrollState == ScrollState.CameraMoving)
		{
			_cameraMoveTimePosition += Time.deltaTime;
			if (_cameraMoveTimePosition >= _cameraMoveTime)
			{
				_scrollState = ScrollState.None;
                // Lands exactly on the target so float drift cannot trigger the idle re-snap.
                _currentPosition = _cameraMovementPosition;
			}
			else
			{
				// Cosine ease-in-out: halfway through the 0.2 s the list has covered (-cos(π/2) +
				// 1) / 2 = 0.5 of the distance.
				_currentPosition = _cameraStartingPosition + (-Mathf.Cos(_cameraMoveTimePosition / _cameraMoveTime * 3.14159274f) + 1f) / 2f * _cameraMovementLength;
			}
		}
		else if (_scrollState == ScrollState.EnteringSpring)
		{
			// Keeps coasting outward while the overshoot is smaller than the remaining velocity
			// allows. Then the overshoot is converted into a _swipingDelta for ReturningSpring.
			if ((_currentPosition - _scrollMaxPosition > _swipingDelta / MAX_SCROLL_SWIPING_DELTA * _springLength && _swipingDelta < 0f) || (_currentPosition - _scrollMinPosition < _swipingDelta / MAX_SCROLL_SWIPING_DELTA * _springLength && _swipingDelta > 0f))
			{
				_swipingDelta -= _swipingDelta * Time.deltaTime * 3f;
				_currentPosition += _swipingDelta * Time.deltaTime * 30f;
			}
			else if (_currentPosition > _scrollMaxPosition)
			{
				_swipingDelta = (_currentPosition - _scrollMaxPosition) / _springLength * MAX_SCROLL_SWIPING_DELTA;
				_scrollState = ScrollState.ReturningSpring;
			}
			else if (_currentPosition < _scrollMinPosition)
			{
				_swipingDelta = (_currentPosition - _scrollMinPosition) / _springLength * MAX_SCROLL_SWIPING_DELTA;
				_scrollState = ScrollState.ReturningSpring;
			}
			else
			{
				_scrollState = ScrollState.Sliding;
			}
		}
		else if (_scrollState == ScrollState.ReturningSpring)
		{
			// In this state _swipingDelta encodes the overshoot rather than a speed. Position is
			// rebuilt from it each frame as it decays at 6 per second, and once below 0.2 the list
			// lands exactly on the bound.
			if (_swipingDelta > 0f)
			{
				_currentPosition = _scrollMaxPosition + _swipingDelta / MAX_SCROLL_SWIPING_DELTA * _springLength;
			}
			else
			{
				_currentPosition = _scrollMinPosition + _swipingDelta / MAX_SCROLL_SWIPING_DELTA * _springLength;
			}
			if ((_currentPosition > _scrollMaxPosition && _swipingDelta > 0.2f) || (_currentPosition < _scrollMinPosition && _swipingDelta < -0.2f))
			{
				_swipingDelta -= _swipingDelta * 6f * Time.deltaTime;
			}
			else
			{
				if (_swipingDelta > 0f)
				{
					_currentPosition = _scrollMaxPosition;
				}
				else
				{
					_currentPosition = _scrollMinPosition;
				}
				_swipingDelta = 0f;
				_scrollState = ScrollState.None;
			}
		}
		else if (_scrollState == ScrollState.None && Mathf.Abs(_currentPosition - (_springLength + _currentItem * distanceBetweenItems)) > 0.1f && _currentTouchIndex < -1 && num == 0f)
		{
			GoToItem(_currentItem);
		}
		// A finger held still for 6 frames clears the velocity, so lifting it afterwards does not
		// fling.
		if (_fingerIdleCounterEnabled)
		{
			_fingerIdleCounter++;
			if (_fingerIdleCounter == 6)
			{
				_swipingDelta = 0f;
				_deltaDataCount = 0;
			}
		}
		UpdateDelegate();
		UpdateItemPositions();
		_touchEndedThisFrame = false;
	}

    /// <summary>
    /// Index clamps to 0..itemCount-1. Every move takes 0.2 s through the CameraMoving state.
    /// </summary>
    public void GoToItem(int itemIndex, bool useSound = true)
	{
		int maxValue = itemCount - 1;
		itemIndex = Mathf.Min(maxValue, itemIndex);
		itemIndex = Mathf.Max(itemIndex, 0);
		if (repeating)
		{
			// Unwraps a position more than half a spacing outside the range before measuring the
			// distance.
			if (_currentPosition < _scrollMinPosition - distanceBetweenItems * 0.5f)
			{
				_currentPosition += _fullScrollingLength + distanceBetweenItems;
			}
			else if (_currentPosition > _scrollMaxPosition + distanceBetweenItems * 0.5f)
			{
				_currentPosition -= _fullScrollingLength + distanceBetweenItems;
			}
			_cameraMovementPosition = itemIndex * distanceBetweenItems + _springLength;
			_cameraMoveTime = 0.2f;
			_cameraMoveTimePosition = 0f;
			_cameraStartingPosition = _currentPosition;
			_cameraMovementLength = _cameraMovementPosition - _currentPosition;
			// Takes the shorter way round. With 5 items, going from item 0 (30) to item 4 (310)
			// measures 280, over 140, so it becomes -(350 - 280) = -70, one step backwards.
			if (Mathf.Abs(_cameraMovementLength) > _fullScrollingLength * 0.5f)
			{
				_cameraMovementLength = -Mathf.Sign(_cameraMovementLength) * (_fullScrollingLength + distanceBetweenItems - Mathf.Abs(_cameraMovementLength));
			}
			_swipingDelta = 0f;
			_scrollState = ScrollState.CameraMoving;
		}
		else
		{
			_cameraMovementPosition = itemIndex * distanceBetweenItems + _springLength;
			_cameraMoveTime = 0.2f;
			_cameraMoveTimePosition = 0f;
			_cameraStartingPosition = _currentPosition;
			_cameraMovementLength = _cameraMovementPosition - _currentPosition;
			_swipingDelta = 0f;
			_scrollState = ScrollState.CameraMoving;
		}
	}

    /// <summary>
    /// Updates the delegate.
    /// </summary>
	private void UpdateDelegate()
	{
		// _previousItem starts at -1, so the first update always notifies the listener.
		if (listener != null && _currentItem != _previousItem)
		{
			listener.ItemSelected(ObjectAtIndex(_currentItem, true), this);
			_previousItem = _currentItem;
		}
	}

	protected void UpdateItemPositions()
	{
		if (!repeating)
		{
			// Without wrapping, the position stays within one spring length beyond either end.
			_currentPosition = Mathf.Max(Mathf.Min(_currentPosition, _fullScrollingLength + 2f * _springLength), 0f);
		}
		for (int i = 0; i < itemCount; i++)
		{
			float num = i * distanceBetweenItems + _springLength;
			float num2 = num - _currentPosition;
			if (repeating)
			{
				// Picks the nearest wrapped copy, keeping each offset within half the span.
				if (num2 > _fullScrollingLength * 0.5f)
				{
					num2 -= _fullScrollingLength + distanceBetweenItems;
				}
				else if (num2 < -_fullScrollingLength * 0.5f)
				{
					num2 += _fullScrollingLength + distanceBetweenItems;
				}
			}
			float num3 = Mathf.Abs(num2);
			if (num3 <= distanceItemVisible)
			{
                float num4;
                GameObject gameObject = ObjectAtIndex(i, true);
				if (gameObject.transform.parent == null || !gameObject.activeSelf)
				{
					gameObject.transform.SetParent(base.transform);
					gameObject.SetActive(true);
				}
                // Full size within scalingMinDistance, shrinking linearly to minObjectScale at
                // scalingMaxDistance. For example, min 50, max 100, scale 0.5 and distance 75 give
                // 0.5 + 0.5 * 0.5 = 0.75.
                if (num3 < scalingMaxDistance)
                {
                    if (num3 > scalingMinDistance)
                    {
                        float num5 = num3 - scalingMinDistance;
                        float num6 = scalingMaxDistance - scalingMinDistance;
                        if (num6 <= 0f)
                        {
                            num4 = 1f;
                        }
                        else
                        {
                            num4 = Mathf.Min(minObjectScale + (1f - num5 / num6) * (1f - minObjectScale), 1f);
                        }
                    }
                    else
                    {
                        num4 = 1f;
                    }
                }
                else
                {
                    num4 = minObjectScale;
                }
                // itemScaleFactor is applied last and is also the ceiling.
                num4 = Mathf.Min(num4 * itemScaleFactor, itemScaleFactor);
				gameObject.transform.localScale = new Vector3(num4, num4, gameObject.transform.localScale.z);
				if (vertical)
				{
					gameObject.transform.localPosition = new Vector3(0f, num2, 1f);
				}
				else
				{
					gameObject.transform.localPosition = new Vector3(num2, 0f, 1f);
				}
			}
			else
			{
				GameObject gameObject2 = ObjectAtIndex(i, false);
				if (gameObject2 != null && gameObject2.transform.parent == base.transform && gameObject2.activeSelf) // With many different lists the same item can be assigned to other scrollview, then deactivation will hid other item instance.
				{
					gameObject2.SetActive(false);
					ObjectHidden(gameObject2);
				}
			}
		}
	}

	public override void TouchBegan(int id, Vector2 position)
	{
		// Only one pointer is tracked; further touches are ignored until it ends or is cancelled.
		if (_currentTouchIndex > -2)
		{
			return;
		}
		_currentTouchIndex = id;
		_touchMovedEnoughToStartScrolling = false;
		if (vertical)
		{
			_swipeStartPosition = position.y;
		}
		else
		{
			_swipeStartPosition = position.x;
		}
		_swipeLastPosition = _swipeStartPosition;
		_swipeStartListPosition = _currentPosition;
		_deltaDataCount = 0;
		_fingerIdleCounter = 0;
        _scrollState = ScrollState.None;
		_fingerIdleCounterEnabled = true;
    }

	public override void TouchMoved(int id, Vector2 position)
	{
		if (id != _currentTouchIndex)
		{
			return;
		}
		float num;
		if (vertical)
		{
			// Per-event delta, last minus current, so it points the way the list moves. It becomes
			// the fling speed on release.
			_swipingDelta = _swipeLastPosition - position.y;
			_swipeLastPosition = position.y;
			num = position.y - _swipeStartPosition;
		}
		else
		{
			_swipingDelta = _swipeLastPosition - position.x;
			_swipeLastPosition = position.x;
			num = position.x - _swipeStartPosition;
		}
		if (!_touchMovedEnoughToStartScrolling)
		{
			if (Mathf.Abs(num) > _distanceToStartScrolling)
			{
				_touchMovedEnoughToStartScrolling = true;
				// Re-bases the start once past the 3-unit dead zone, so the list does not jump by
				// that distance.
				_swipeStartPosition = (vertical ? position.y : position.x);
                num = 0f;
			}
			else
			{
				return;
			}
        }
		_deltaDataCount++;
        _fingerIdleCounter = 0;
        // The drag is relative to where the list stood when the touch began.
        _currentPosition = _swipeStartListPosition - num;
		if (_currentPosition < _scrollMinPosition)
		{
			if (repeating)
			{
				_currentPosition += _fullScrollingLength + distanceBetweenItems;
			}
			else
			{
				float num2 = Mathf.Min(Mathf.Abs((_currentPosition - _scrollMinPosition) / 200f), 1f);
				float d = Mathf.Sin(num2 * 1.57079637f) * _springLength;
				_currentPosition = _scrollMinPosition - d;
			}
		}
		else if (_currentPosition > _scrollMaxPosition)
		{
			if (repeating)
			{
				_currentPosition -= _fullScrollingLength + distanceBetweenItems;
			}
			else
			{
				float num3 = Mathf.Min(Mathf.Abs((_currentPosition - _scrollMaxPosition) / 200f), 1f);
				float d2 = Mathf.Sin(num3 * 1.57079637f) * _springLength;
				_currentPosition = _scrollMaxPosition + d2;
			}
		}
	}
	
	public override void TouchEnded(int id, Vector2 position)
	{
		if (id != _currentTouchIndex)
		{
			return;
		}
		_currentTouchIndex = -2;
        _fingerIdleCounterEnabled = false;
		// Fewer than two move events count as a tap, so there is no fling.
		if (_deltaDataCount < 2)
		{
			_swipingDelta = 0f;
		}
 		if (Mathf.Abs(_swipingDelta) > 0.1f)
		{
			_scrollState = ScrollState.Sliding;
			// The fling is clamped to ±60, the same scale MAX_SCROLL_SWIPING_DELTA uses.
			_swipingDelta = Mathf.Min(_swipingDelta, 60f);
			_swipingDelta = Mathf.Max(_swipingDelta, -60f);
		}
		else if (snapToClosest)
		{
			GoToItem(_currentItem);
		}
		// Without wrapping, a release past either end always springs back, overriding Sliding or
		// the snap.
		if (!repeating)
		{
			if (_currentPosition > _scrollMaxPosition)
			{
				_scrollState = ScrollState.EnteringSpring;
			}
			else if (_currentPosition < _scrollMinPosition)
			{
                _scrollState = ScrollState.EnteringSpring;
			}
		}
        _touchMovedEnoughToStartScrolling = false;
        _touchEndedThisFrame = true;
    }
	
	public override void TouchCanceled(int id)
	{
		// No slide or snap starts here; the idle re-snap in ScrollUpdate re-centres the list.
		if (id == _currentTouchIndex)
		{
			_currentTouchIndex = -2;
		}
	}

	public void CancelAllTouches()
	{
		_currentTouchIndex = -2;
	}

	/// <summary>
	/// Deactivated children count as hidden, so UpdateItemPositions reactivates the visible ones on
	/// the next update.
	/// </summary>
	public void Refresh()
	{
		foreach (Transform transform in base.transform)
		{
			if (transform != null)
			{
				transform.gameObject.SetActive(false);
			}
		}
	}
	
	public void OnRightClick()
	{
        // The arrows always wrap, even when repeating is false.
        int itemIndex = (_currentItem >= itemCount - 1) ? 0 : (_currentItem + 1);
		GoToItem(itemIndex, false);
	}
	
	public void OnLeftClick()
	{
        int itemIndex = (_currentItem <= 0) ? (itemCount - 1) : (_currentItem - 1);
		GoToItem(itemIndex, false);
	}

    public abstract void CreateList();

    public abstract GameObject ObjectAtIndex(int index, bool loadIfNotInCache);

    public abstract void ObjectHidden(GameObject item);

    public interface Listener
    {
        void ItemSelected(GameObject item, ScrollViewBehavior sender);
    }
}
