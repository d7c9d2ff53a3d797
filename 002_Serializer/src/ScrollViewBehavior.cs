/*
 * Drives a one-dimensional list of items scrolled by touch, mouse or controller. The list either
 * wraps around or stops with a spring at its ends. Positions lie on one axis where item i sits at
 * the spring length plus i times the item spacing, and _currentPosition is the point drawn at the
 * view's local origin. ScrollUpdate, called each frame by the TouchArea base after the touch
 * callbacks, reads controller input, derives the current item from the position and advances a
 * state machine for fling, animated move and spring. It then notifies the listener of a change and
 * places, scales and hides items, which subclasses supply through CreateList, ObjectAtIndex and
 * ObjectHidden.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeDex;

public abstract class ScrollViewBehavior : TouchArea 
{
    public enum ListType
	{
		Helmets,
		Cars,
		Levels
	}
	
	/// <summary>
	/// None rests or follows the finger; Sliding coasts on the last swipe speed; CameraMoving eases
	/// to a target item; EnteringSpring and ReturningSpring carry a non-repeating list past an end
	/// and back.
	/// </summary>
	private enum ScrollState
	{
		None,
		Sliding,
		CameraMoving,
		EnteringSpring,
		ReturningSpring
	}

    /// <summary>
    /// Caps the fling speed and scales the spring maths: a spring value equal to this places the
    /// list one full spring length past its end.
    /// </summary>
    private const float MAX_SCROLL_SWIPING_DELTA = 60f;

    /// <summary>
    /// Controller scrolling stores a swipe speed of inputControlSpeed divided by this, times frame
    /// time, so the list coasts on after the stick is released.
    /// </summary>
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

    /// <summary>
    /// Set to -1 so the first UpdateDelegate call always reports the current item, which is never
    /// negative.
    /// </summary>
    private int _previousItem = -1;

    /// <summary>
    /// Scroll limits: the first item sits at _springLength and the last at _fullScrollingLength +
    /// _springLength, leaving one spring length of room past either end.
    /// </summary>
    private float _scrollMinPosition;

    private float _scrollMaxPosition;

    private float _fullScrollingLength;

    /// <summary>
    /// -2 means no touch is tracked, -1 is the mouse and finger ids count from 0, which is why the
    /// checks compare against &lt; -1 and &gt; -2.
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
    /// Starts equal to the default spring length, so the list begins centred on item 0.
    /// </summary>
    private float _currentPosition = 30f;

    private float _snapSpeed = 1f;

    private bool _fingerIdleCounterEnabled;

    /// <summary>
    /// Counts frames since the last finger movement; after 6 idle frames the swipe speed is
    /// cleared, so lifting a finger that had paused does not fling the list.
    /// </summary>
    private int _fingerIdleCounter;

    public int CurrentItem
    {
        get
        {
            return _currentItem;
        }
        // Jumps without animation: with spacing 70 and spring 30, setting 3 puts the position at
        // 30 + 3 * 70 = 240. Values outside 0 to itemCount - 1 are clamped.
        set
        {
            int maxValue = itemCount - 1;
            int clampedIndex = Mathf.Min(maxValue, value);
            clampedIndex = Mathf.Max(clampedIndex, 0);
            _currentItem = clampedIndex;
            _currentPosition = _springLength + clampedIndex * distanceBetweenItems;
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
        // Both limits depend on the spring, so they are recomputed here; the current position
        // itself is left as it is.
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

    /// <summary>
    /// Call this after itemCount changes so the limits match. For example, 5 items at spacing 70
    /// give a length of 280 and limits of 30 and 310 with the default spring.
    /// </summary>
    protected void ItemCountChanged()
    {
        _fullScrollingLength = (itemCount - 1) * distanceBetweenItems;
        _scrollMinPosition = _springLength;
        _scrollMaxPosition = _fullScrollingLength + _springLength;
    }

	public override void ScrollUpdate()
	{
		float horizontalInput = 0f;
		// Controller input is read only when no finger or mouse drag is tracked and no touch ended
		// this frame, so a stick cannot override a drag.
		if (inputControlEnabled && _currentTouchIndex < -1 && !_touchEndedThisFrame)
		{
			horizontalInput = Input.GetAxis("HorizontalP1");
			if (horizontalInput == 0f)
			{
				horizontalInput = Input.GetAxis("HorizontalP2");
			}
			bool inputHandled = false;
			// After negation, a raw axis value of -1 becomes 1 and selects the next item, while a
			// raw +1 selects the previous one.
			horizontalInput = -horizontalInput;
			// A step fires only on the frame the axis reaches full deflection from rest, so
			// holding the stick does not repeat it.
			if (_previousInput == 0f && horizontalInput == 1f)
			{
				int nextIndex = (_currentItem >= itemCount - 1) ? 0 : (_currentItem + 1);
				GoToItem(nextIndex);
				inputHandled = true;
			}
			else if (_previousInput == 0f && horizontalInput == -1f)
			{
				int previousIndex = (_currentItem <= 0) ? (itemCount - 1) : (_currentItem - 1);
				GoToItem(previousIndex);
				inputHandled = true;
			}
			// Shoulder buttons are read with GetButton, so holding one steps again each time the
			// previous 0.2 second move has finished.
			if (horizontalInput == 0f && _scrollState != ScrollState.CameraMoving)
			{
				if (Input.GetButton("R1R2P1") || Input.GetButton("R1R2P2"))
				{
					int previousIndex = (_currentItem <= 0) ? (itemCount - 1) : (_currentItem - 1);
					GoToItem(previousIndex);
					inputHandled = true;
				}
				else if (Input.GetButton("L1L2P1") || Input.GetButton("L1L2P2"))
				{
					int nextIndex = (_currentItem >= itemCount - 1) ? 0 : (_currentItem + 1);
					GoToItem(nextIndex);
					inputHandled = true;
				}
			}
			// Partial deflection scrolls freely instead: an axis of 0.5 at speed 600 moves the
			// position 300 units per second, wrapping or springing at the ends like a drag.
			if (!inputHandled && horizontalInput != 0f)
			{
				_currentPosition += horizontalInput * inputControlSpeed * Time.deltaTime;
                _swipingDelta = horizontalInput * (inputControlSpeed / INPUT_CONTROL_MULTIPLIER) * Time.deltaTime;

                _inputUsed = true;
				_scrollState = ScrollState.None;
				if (_currentPosition < _scrollMinPosition)
				{
					if (repeating)
					{
						_currentPosition += _fullScrollingLength + distanceBetweenItems;
					}
					else
					{
						// This is the same quarter-sine squeeze as a drag past the end (see
						// TouchMoved).
						float overshootFraction = Mathf.Min(Mathf.Abs((_currentPosition - _scrollMinPosition) / 200f), 1f);
						float springOffset = Mathf.Sin(overshootFraction * 1.57079637f) * _springLength;
						_currentPosition = _scrollMinPosition - springOffset;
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
						float overshootFraction = Mathf.Min(Mathf.Abs((_currentPosition - _scrollMaxPosition) / 200f), 1f);
						float springOffset = Mathf.Sin(overshootFraction * 1.57079637f) * _springLength;
						_currentPosition = _scrollMaxPosition + springOffset;
					}
				}
			}
			else if (_inputUsed)
			{
				// When the stick returns to rest after free scrolling, the list coasts on the last
				// stored speed and then snaps.
				_inputUsed = false;
				_scrollState = ScrollState.Sliding;
			}
			_previousInput = horizontalInput;
		}
        if (repeating)
        {
            // Nearest item from the position: with spring 30 and spacing 70, position 170 gives
            // 140 / 70 + 0.5 = 2.5, truncated to item 2, so item 2 covers positions 135 up to 205.
            // A negative result wraps by adding itemCount.
            float indexPlusHalf = Mathf.Floor(_currentPosition - _springLength) / distanceBetweenItems + 0.5f;
            int nearestIndex;
            if (indexPlusHalf < 0f)
            {
                nearestIndex = (int)Mathf.Floor(indexPlusHalf);
                if (nearestIndex < 0)
                {
                    nearestIndex += itemCount;
                }
            }
            else
            {
                nearestIndex = (int)indexPlusHalf;
            }

            // The modulo maps an index one past the last item, reached in the wrap gap after the
            // end, back to item 0.
            _currentItem = nearestIndex % itemCount;
        }
        else
        {
            // On a non-repeating list, negative positions clamp to item 0.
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
				// While coasting, the position moves by the speed times 60 per second, and the
				// speed loses 3 times its value per second, about 5 percent per frame at 60 fps.
				// Once the speed drops under _snapSpeed, the list eases to the nearest item if
				// snapToClosest is set.
				_currentPosition += _swipingDelta * Time.deltaTime * MAX_SCROLL_SWIPING_DELTA;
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
                _currentPosition = _cameraMovementPosition;
			}
			else
			{
				// Cosine ease in and out: (1 - cos(t / T * pi)) / 2 is 0, 0.5 and 1 at the start,
				// middle and end of the 0.2 second move.
				_currentPosition = _cameraStartingPosition + (-Mathf.Cos(_cameraMoveTimePosition / _cameraMoveTime * Mathf.PI) + 1f) / 2f * _cameraMovementLength;
			}
		}
		else if (_scrollState == ScrollState.EnteringSpring)
		{
			if ((_currentPosition - _scrollMaxPosition > _swipingDelta / MAX_SCROLL_SWIPING_DELTA * _springLength && _swipingDelta < 0f) || (_currentPosition - _scrollMinPosition < _swipingDelta / MAX_SCROLL_SWIPING_DELTA * _springLength && _swipingDelta > 0f))
			{
				_swipingDelta -= _swipingDelta * Time.deltaTime * 3f;
				_currentPosition += _swipingDelta * Time.deltaTime * 30f;
			}
			else if (_currentPosition > _scrollMaxPosition)
			{
				// The overshoot becomes a signed spring value: 15 units past with spring 30 gives
				// 15 / 30 * 60 = 30, which ReturningSpring maps back to the same position.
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
			if (_swipingDelta > 0f)
			{
				// A spring value of 30 maps to max + 30 / 60 * 30 = max + 15. Shrinking the value
				// by 6 times per second pulls the list back, and it settles on the end once the
				// value is within 0.2.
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
		else if (_scrollState == ScrollState.None && Mathf.Abs(_currentPosition - (_springLength + _currentItem * distanceBetweenItems)) > 0.1f && _currentTouchIndex < -1 && horizontalInput == 0f)
		{
			// At rest, with no touch and no stick input, a list lying more than 0.1 off its
			// current item eases onto it; this also covers positions changed by the property
			// setters.
			GoToItem(_currentItem);
		}
		if (_fingerIdleCounterEnabled)
		{
			_fingerIdleCounter++;
			if (_fingerIdleCounter == 6)
			{
				_swipingDelta = 0f;
				_deltaDataCount = 0;
			}
		}
		// Both run every frame after the state machine, so a position change from any path above
		// is reported and drawn in the same frame.
		UpdateDelegate();
		UpdateItemPositions();
		_touchEndedThisFrame = false;
	}

    public void GoToItem(int itemIndex, bool useSound = true)
	{
		// Out-of-range indexes clamp to the ends instead of wrapping; the arrow and controller
		// paths work out wrap-around themselves.
		int maxValue = itemCount - 1;
		itemIndex = Mathf.Min(maxValue, itemIndex);
		itemIndex = Mathf.Max(itemIndex, 0);
		if (repeating)
		{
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
			// Picks the shorter way round. With 5 items at spacing 70 (length 280), moving from
			// item 0 to item 4 is +280, more than 140, so it becomes -(350 - 280) = -70: one step
			// backwards across the seam.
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
			// A non-repeating list is held between 0 and one spring length past the last item, so
			// at most one spring length of empty space shows at either end.
			_currentPosition = Mathf.Max(Mathf.Min(_currentPosition, _fullScrollingLength + 2f * _springLength), 0f);
		}
		for (int i = 0; i < itemCount; i++)
		{
			float itemPosition = i * distanceBetweenItems + _springLength;
			float movementAmount = itemPosition - _currentPosition;
			if (repeating)
			{
				// Each item is placed by its shorter way round: with length 280 and spacing 70, an
				// item 200 ahead is drawn at 200 - 350 = -150, behind the centre.
				if (movementAmount > _fullScrollingLength * 0.5f)
				{
					movementAmount -= _fullScrollingLength + distanceBetweenItems;
				}
				else if (movementAmount < -_fullScrollingLength * 0.5f)
				{
					movementAmount += _fullScrollingLength + distanceBetweenItems;
				}
			}
			float absoluteMovementAmount = Mathf.Abs(movementAmount);
			// Only items within distanceItemVisible are fetched and shown; farther ones are hidden
			// and handed to ObjectHidden.
			if (absoluteMovementAmount <= distanceItemVisible)
			{
                float scaleShouldBe;
                GameObject objectAtIndex = ObjectAtIndex(i, true);
				if (objectAtIndex.transform.parent == null || !objectAtIndex.activeSelf)
				{
					objectAtIndex.transform.SetParent(transform);
					objectAtIndex.SetActive(true);
				}
                if (absoluteMovementAmount < scalingMaxDistance)
                {
                    if (absoluteMovementAmount > scalingMinDistance)
                    {
                        float distancePastMinimum = absoluteMovementAmount - scalingMinDistance;
                        float scalingRange = scalingMaxDistance - scalingMinDistance;
                        if (scalingRange <= 0f)
                        {
                            scaleShouldBe = 1f;
                        }
                        else
                        {
                            // Scale falls linearly from 1 at scalingMinDistance to minObjectScale
                            // at scalingMaxDistance. With the defaults 50, 100 and 0.5, an item 75
                            // away gets 0.5 + 0.5 * 0.5 = 0.75, which is then multiplied by
                            // itemScaleFactor.
                            scaleShouldBe = Mathf.Min(minObjectScale + (1f - distancePastMinimum / scalingRange) * (1f - minObjectScale), 1f);
                        }
                    }
                    else
                    {
                        scaleShouldBe = 1f;
                    }
                }
                else
                {
                    scaleShouldBe = minObjectScale;
                }
                scaleShouldBe = Mathf.Min(scaleShouldBe * itemScaleFactor, itemScaleFactor);
				objectAtIndex.transform.localScale = new Vector3(scaleShouldBe, scaleShouldBe, objectAtIndex.transform.localScale.z);
				if (vertical)
				{
					objectAtIndex.transform.localPosition = new Vector3(0f, movementAmount, 1f);
				}
				else
				{
					objectAtIndex.transform.localPosition = new Vector3(movementAmount, 0f, 1f);
				}
			}
			else
			{
				GameObject objectAtIndex = ObjectAtIndex(i, false);
				if (objectAtIndex != null && objectAtIndex.transform.parent == transform && objectAtIndex.activeSelf) // With many different lists the same item can be assigned to other scrollview, then deactivation will hid other item instance.
				{
					objectAtIndex.SetActive(false);
					ObjectHidden(objectAtIndex);
				}
			}
		}
	}

	public override void TouchBegan(int id, Vector2 position)
	{
		// Only one touch drives the list: while a finger or the mouse is tracked, further touches
		// are ignored until it ends or is canceled.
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
		// Records where the list was, so TouchMoved sets the position from the total finger travel
		// instead of adding up the separate steps.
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
		float delta;
		if (vertical)
		{
			// Holds the last step between events, with its sign reversed to run along the list;
			// TouchEnded uses it as the fling speed.
			_swipingDelta = _swipeLastPosition - position.y;
			_swipeLastPosition = position.y;
			delta = position.y - _swipeStartPosition;
		}
		else
		{
			_swipingDelta = _swipeLastPosition - position.x;
			_swipeLastPosition = position.x;
			delta = position.x - _swipeStartPosition;
		}
		if (!_touchMovedEnoughToStartScrolling)
		{
			// A dead zone of 3 units keeps taps from scrolling. Once the finger passes it, the
			// start point resets here so the list does not jump by the dead-zone distance.
			if (Mathf.Abs(delta) > _distanceToStartScrolling)
			{
				_touchMovedEnoughToStartScrolling = true;
				_swipeStartPosition = (vertical ? position.y : position.x);
                delta = 0f;
			}
			else
			{
				return;
			}
        }
		_deltaDataCount++;
        _fingerIdleCounter = 0;
        _currentPosition = _swipeStartListPosition - delta;
		// Past an end of a non-repeating list, the overshoot is squeezed with a quarter sine: 100
		// units past gives sin(0.5 * pi / 2), about 0.71 of a spring length, and 200 or more rests
		// at one full spring length. A repeating list shifts by one full cycle instead.
		if (_currentPosition < _scrollMinPosition)
		{
			if (repeating)
			{
				_currentPosition += _fullScrollingLength + distanceBetweenItems;
			}
			else
			{
				float overshootFraction = Mathf.Min(Mathf.Abs((_currentPosition - _scrollMinPosition) / 200f), 1f);
				float springOffset = Mathf.Sin(overshootFraction * 1.57079637f) * _springLength;
				_currentPosition = _scrollMinPosition - springOffset;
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
				float overshootFraction = Mathf.Min(Mathf.Abs((_currentPosition - _scrollMaxPosition) / 200f), 1f);
				float springOffset = Mathf.Sin(overshootFraction * 1.57079637f) * _springLength;
				_currentPosition = _scrollMaxPosition + springOffset;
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
		// A touch with fewer than two counted moves is a tap or a hold, so it does not fling.
		if (_deltaDataCount < 2)
		{
			_swipingDelta = 0f;
		}
 		if (Mathf.Abs(_swipingDelta) > 0.1f)
		{
			_scrollState = ScrollState.Sliding;
			_swipingDelta = Mathf.Min(_swipingDelta, MAX_SCROLL_SWIPING_DELTA);
			_swipingDelta = Mathf.Max(_swipingDelta, -MAX_SCROLL_SWIPING_DELTA);
		}
		else if (snapToClosest)
		{
			GoToItem(_currentItem);
		}
		// If released past an end of a non-repeating list, the spring overrides whatever state the
		// fling chose.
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
        // Blocks controller input for the rest of this frame; ScrollUpdate clears the flag at its
        // end.
        _touchEndedThisFrame = true;
    }
	
	public override void TouchCanceled(int id)
	{
		if (id == _currentTouchIndex)
		{
			// Unlike TouchEnded, this leaves the state and position as they are and only stops
			// tracking.
			_currentTouchIndex = -2;
		}
	}

	public void CancelAllTouches()
	{
		_currentTouchIndex = -2;
	}

	public void Refresh()
	{
		// UpdateItemPositions re-enables any hidden child that is in view on its next pass, so
		// this clears stale items without losing visible ones.
		foreach (Transform child in transform)
		{
			if (child != null)
			{
				child.gameObject.SetActive(false);
			}
		}
	}
	
	public void OnRightClick()
	{
        // The arrow buttons wrap at both ends even on a non-repeating list, for example from the
        // last item to item 0.
        int itemIndex = (_currentItem >= itemCount - 1) ? 0 : (_currentItem + 1);
		GoToItem(itemIndex, false);
	}
	
	public void OnLeftClick()
	{
        int itemIndex = (_currentItem <= 0) ? (itemCount - 1) : (_currentItem - 1);
		GoToItem(itemIndex, false);
	}

    public abstract void CreateList();

    /// <summary>
    /// UpdateItemPositions passes true for items about to be shown and false when hiding, and
    /// checks for null in the hiding case.
    /// </summary>
    public abstract GameObject ObjectAtIndex(int index, bool loadIfNotInCache);

    public abstract void ObjectHidden(GameObject item);

    public interface Listener
    {
        void ItemSelected(GameObject item, ScrollViewBehavior sender);
    }
}
