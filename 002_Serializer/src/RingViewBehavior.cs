/*
 * Lays out a list of GameObjects around an ellipse and scrolls them with a single tracked touch,
 * flings, springy end bounds and timed, eased moves to an item. One scroll coordinate,
 * `_currentPosition`, drives everything: item i is centred when it equals `_springLength + i *
 * _distanceBetweenItems`. The touch callbacks set the position and the fling speed, and
 * `ScrollUpdate` advances the active scroll state by `Time.deltaTime`. After that,
 * `UpdateItemPositions` maps each item's distance from the position onto the ring's angle, scale,
 * sorting order and opacity. Subclasses supply and recycle the item objects. A `Listener` is told
 * whenever the centred index changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// With `repeating` on, scrolling wraps from the last item to the first; with it off, the list
/// stops at its ends with a rubber-band overshoot. `nonlinear` picks how distance from the centre
/// is bent before it becomes an angle on the ring.
/// </summary>
public abstract class RingViewBehavior : TouchArea
{
    public bool vertical = false;
    public bool snapToClosest = true;
    public bool repeating = true;

    public enum ListType { Helmets, Cars, Levels };

    /// <summary>
    /// None spaces items evenly in angle. Exponential and Split reshape the normalised distance in
    /// `UpdateItemPositions`, and also the item spacing computed in `Start`.
    /// </summary>
    public enum NonLinearType { None, Exponential, Split };
    public NonLinearType nonlinear = NonLinearType.None;
    /// <summary>The bend of the Split curve: items scroll along a line to here, then along another.</summary>
    public Vector2 splitPosition;

    /// <summary>
    /// None is idle. Sliding is a decaying fling. CameraWaiting delays a move, and CameraMoving
    /// runs a timed, cosine-eased move. EnteringSpring and ReturningSpring pull a non-repeating
    /// list back inside its bounds after an overshoot.
    /// </summary>
    private enum ScrollState { None, Sliding, CameraWaiting, CameraMoving, EnteringSpring, ReturningSpring };

    public float distanceModifier = 1.3f;
    public float itemScaleFactor = 1f;
    public float minObjectScale = 0.5f;
    public float minObjectOpacity = 0.5f;
    public float ringWidth = 300;
    public float ringHeight = 80;
    [HideInInspector]
    public float fullScrollingLength;

    public Listener listener;

    //	list containing all the objects that are put on the ring
    protected List<GameObject> _items = new List<GameObject>();
    //	how many items the list has
    protected int itemCount;
    //	how many items will be visible at once
    public int visibleItemCount = 10;

    /// <summary>
    /// Caps the fling speed when a touch ends. In the spring states it is also the speed that
    /// stands for an overshoot of one full spring length.
    /// </summary>
    const float MAX_SCROLL_SWIPING_DELTA = 40;

    private int _currentItem;
    protected int _previousItem = -1;

    /// <summary>
    /// -2 means no touch is being tracked; only one touch drives the list at a time.
    /// </summary>
    private int _currentTouchIndex = -2;

    //	length of the scrolling area that will be added at beginning and end of the list
    protected float _springLength = 1;
    protected float _scrollMinPosition;
    protected float _scrollMaxPosition;
    protected float _fullScrollingLength;

    protected float _distanceBetweenItems = 75;
    protected float _distanceItemVisible;

    //	swipe needed to trigger a list fling
    private float _distanceToStartScrolling = 3.0f;
    protected bool _touchMovedEnoughToStartScrolling = false;

    /// <summary>
    /// Scroll coordinate along the list, in the same units as `_distanceBetweenItems`.
    /// </summary>
    private float _currentPosition = 30;
    /// <summary>
    /// Fling speed in scroll units per 1/60 s. It is positive when the finger moves toward lower
    /// screen coordinates, which increases `_currentPosition`.
    /// </summary>
    private float _swipingDelta;
    private int _deltaDataCount;
    /// <summary>
    /// Counts `ScrollUpdate` calls since the last scrolling move. At 6 it clears the fling speed,
    /// so a finger held still and then lifted does not fling.
    /// </summary>
    private ScrollState _scrollState;
    private float _swipeStartPosition;
    private float _swipeStartListPosition;
    private float _swipeLastPosition;
    private float _snapSpeed = 1;
    private float _cameraMoveTimePosition;
    private float _cameraMoveTime;
    private float _cameraStartingPosition;
    private float _cameraMovementLength;
    private float _cameraMovementPosition;
    private int _cameraTargetItem;
    private float _cameraWaitTime;
    private bool _fingerIdleCounterEnabled;
    private int _fingerIdleCounter;

    protected RingViewBehavior()
    {
        splitPosition = new Vector2(0.5f, 0.8f);
    }

    public int CurrentItem
    {
        get { return _currentItem; }
        set
        {
            // Clamps the index into 0 to itemCount - 1 and places the list straight on it, and
            // clearing the scroll state keeps a timed move, wait or fling from overriding the jump.
            int lowestInvalidIndex = (itemCount - 1);
            // The clamp means negative values land on item 0 and values past the end land on the
            // last item.
            int itemIndexCopy = Mathf.Min(lowestInvalidIndex, value);
            itemIndexCopy = Mathf.Max(itemIndexCopy, 0);
            // Puts the eased-move clock past its end, so a move in progress cannot resume from
            // stale timing.
            _cameraMoveTimePosition = _cameraMoveTime + 1;
            _scrollState = ScrollState.None;
            _swipingDelta = 0;
            _currentItem = itemIndexCopy;
            _currentPosition = _springLength + itemIndexCopy * _distanceBetweenItems;
            UpdateDelegate();
            UpdateItemPositions();
        }
    }

    public int ItemCount
    {
        get { return itemCount; }
    }

    public float SpringLength
    {
        get { return _springLength; }
        set
        {
            _springLength = value;
            _scrollMinPosition = _springLength;
            _scrollMaxPosition = _fullScrollingLength + _springLength;
        }
    }

    /// <summary>
    /// `CreateList` runs before the geometry is computed, and `_fullScrollingLength` is derived
    /// from `itemCount` right after it, so the subclass must have filled the list by then.
    /// </summary>
    void Start()
    {
        uiCamera = SingletonBase<UICamera>.Instance.GetUICamera();
        CreateList();

        float distanceOffset = 0;
        if (nonlinear == NonLinearType.None)
        {
            // Spacing is the chord fraction of one slot when `visibleItemCount` slots share a full
            // turn. For 10 visible items: sin(0.628) ≈ 0.588, and with `ringWidth` 300 items end
            // up about 88.2 apart.
            distanceOffset = Mathf.Sin((2f * Mathf.PI) / visibleItemCount);
        }
        else if (nonlinear == NonLinearType.Exponential)
        {
            distanceOffset = Mathf.Sin(Mathf.Pow((2f * Mathf.PI) / (float)visibleItemCount, distanceModifier));

        }
        else if (nonlinear == NonLinearType.Split)
        {
            // The Split spacing runs the linear value through the first segment of the split
            // curve, a line from the origin to `splitPosition`. There `b` works out to zero, so
            // the value is only scaled by the segment's slope.
            float a = Mathf.Sin((2f * Mathf.PI) / (float)visibleItemCount);
            Vector2 x1 = Vector2.zero;
            Vector2 x2 = splitPosition;

            float m = (x2.y - x1.y) / (x2.x - x1.x);
            float b = splitPosition.y - (m * splitPosition.x);

            distanceOffset = m * a + b;
        }

        _distanceBetweenItems = distanceOffset * (ringWidth / 2);
        // The spring is the margin before the first and after the last item, so item 0 sits at
        // `_springLength` rather than at 0. With spacing 88.2 it is about 61.7.
        _springLength = _distanceBetweenItems * 0.7f;


        _fullScrollingLength = (itemCount - 1) * _distanceBetweenItems;

        _scrollMinPosition = _springLength;
        _scrollMaxPosition = _fullScrollingLength + _springLength;

        // Half of the visible slots on either side of the centre. An item farther than this from
        // the current position is hidden unless the list has no more items than visible slots.
        _distanceItemVisible = ((float)visibleItemCount / 2f) * (_distanceBetweenItems);

        AfterStart();
    }

    /// <summary>
    /// Start reads `itemCount` right after this call.
    /// </summary>
    public abstract void CreateList();

    public abstract void AfterStart();

    /// <summary>
    /// Every call here passes true and uses the result directly, so implementations must return an
    /// object for each index from 0 to `itemCount` - 1.
    /// </summary>
    public abstract GameObject ObjectAtIndex(int index, bool loadIfNotInCache);

    /// <summary>
    /// Called when an item that was active moves out of the visible range.
    /// </summary>
    public abstract void ObjectHidden(GameObject item);

    public sealed override void ScrollUpdate()
    {
        if (repeating)
        {
            // Rounds the position to the nearest slot. With spacing 88.17, spring 61.72 and
            // position 200: floor(138.28) / 88.17 + 0.5 ≈ 2.07, so item 2 (centred at 238.1) is
            // chosen over item 1 (at 149.9).
            float x = (Mathf.Floor(_currentPosition - _springLength) / _distanceBetweenItems) + 0.5f;


            int index;
            // A position before item 0 gives a negative slot, which is floored and shifted up by
            // one loop of `itemCount` before the modulo.
            if (x < 0)
            {
                index = (int)Mathf.Floor(x);
                if (index < 0)
                {
                    index = index += itemCount;
                }
            }
            else
            {
                index = (int)x;
            }
            _currentItem = index % itemCount;
        }
        else
        {
            // Without wrapping, positions before the first item select item 0. Positions past the
            // end can yield an index of `itemCount` or more.
            _currentItem = Mathf.Max((int)(Mathf.Floor(_currentPosition - _springLength) / _distanceBetweenItems + 0.5f), 0);
        }

        if (_scrollState == ScrollState.Sliding)
        {
            if (_swipingDelta < 0 && _currentPosition < _scrollMinPosition)
            {
                if (repeating)
                {
                    // Adding one full loop (`itemCount` slots) shows the same item arrangement
                    // while moving the coordinate back into range.
                    _currentPosition += _fullScrollingLength + _distanceBetweenItems;
                }
                else
                {
                    // Flinging past an end of a non-repeating list hands over to the spring states
                    // instead of moving further.
                    _scrollState = ScrollState.EnteringSpring;
                }
            }
            else if (_swipingDelta > 0 && _currentPosition > _scrollMaxPosition)
            {
                if (repeating)
                {
                    _currentPosition -= _fullScrollingLength + _distanceBetweenItems;
                }
                else
                {
                    _scrollState = ScrollState.EnteringSpring;
                }
            }
            else
            {
                // Multiplying by 60 keeps the fling distance per second the same at any frame
                // rate. The speed then loses 3 × `deltaTime` of itself each frame.
                _currentPosition += _swipingDelta * Time.deltaTime * 60;
                _swipingDelta -= _swipingDelta * Time.deltaTime * 3;
                // Once the fling drops below `_snapSpeed`, an eased 0.2 s move settles onto the
                // nearest item.
                if (snapToClosest && Mathf.Abs(_swipingDelta) < _snapSpeed)
                {
                    GoToItem(_currentItem);
                }
            }
        }
        else if (_scrollState == ScrollState.CameraWaiting)
        {
            _cameraWaitTime -= Time.deltaTime;
            if (_cameraWaitTime <= 0)
            {
                GoToItem(_cameraTargetItem, _cameraMoveTime);
            }
        }
        else if (_scrollState == ScrollState.CameraMoving)
        {
            _cameraMoveTimePosition += Time.deltaTime;
            if (_cameraMoveTimePosition >= _cameraMoveTime)
            {
                _scrollState = ScrollState.None;
            }
            // The ease (1 − cos(πt/T)) / 2 runs from 0 to 1. At half the move time it is 0.5, so
            // the position is halfway between start and target.
            _currentPosition = _cameraStartingPosition + ((-Mathf.Cos((_cameraMoveTimePosition) / _cameraMoveTime * Mathf.PI) + 1) / 2) * _cameraMovementLength;
        }
        else if (_scrollState == ScrollState.EnteringSpring)
        {
            // While this test holds, the overshoot keeps drifting with the fling at half the
            // sliding rate. Otherwise the overshoot past a bound is turned into a matching speed
            // for ReturningSpring, or sliding resumes if the position is back inside.
            if ((_currentPosition - _scrollMaxPosition) > _swipingDelta / (MAX_SCROLL_SWIPING_DELTA) * _springLength && _swipingDelta < 0 || (_currentPosition - _scrollMinPosition) < _swipingDelta / (MAX_SCROLL_SWIPING_DELTA) * _springLength && _swipingDelta > 0)
            {
                //	we're in position, move around a bit more!...
                _swipingDelta -= _swipingDelta * Time.deltaTime * 3;
                _currentPosition += _swipingDelta * Time.deltaTime * 30;
            }
            else
            {
                if (_currentPosition > _scrollMaxPosition)
                {
                    // Converts the overshoot into a speed: an overshoot of half a spring length
                    // becomes 20, since one full spring length maps to `MAX_SCROLL_SWIPING_DELTA`.
                    _swipingDelta = ((_currentPosition - _scrollMaxPosition) / _springLength * (MAX_SCROLL_SWIPING_DELTA));
                    _scrollState = ScrollState.ReturningSpring;
                }
                else if (_currentPosition < _scrollMinPosition)
                {
                    _swipingDelta = ((_currentPosition - _scrollMinPosition) / _springLength * (MAX_SCROLL_SWIPING_DELTA));
                    _scrollState = ScrollState.ReturningSpring;
                }
                else
                {
                    _scrollState = ScrollState.Sliding;
                }
            }
        }
        else if (_scrollState == ScrollState.ReturningSpring)
        {
            if (_swipingDelta > 0)
            {
                // In this state the position is a direct function of the decaying speed, so
                // shrinking the speed pulls the list back to the bound.
                _currentPosition = _scrollMaxPosition + _swipingDelta / MAX_SCROLL_SWIPING_DELTA * _springLength;
            }
            else
            {
                _currentPosition = _scrollMinPosition + _swipingDelta / MAX_SCROLL_SWIPING_DELTA * _springLength;
            }
            // Decay stops once the speed is within 0.2 of zero; the position is then pinned
            // exactly to the bound and the list goes idle.
            if (_currentPosition > _scrollMaxPosition && _swipingDelta > 0 + 0.2f || _currentPosition < _scrollMinPosition && _swipingDelta < 0 - 0.2f)
            {
                _swipingDelta -= _swipingDelta * 6 * Time.deltaTime;
            }
            else
            {
                if (_swipingDelta > 0)
                {
                    _currentPosition = _scrollMaxPosition;
                }
                else
                {
                    _currentPosition = _scrollMinPosition;
                }
                _swipingDelta = 0;
                _scrollState = ScrollState.None;
            }
        }

        if (_fingerIdleCounterEnabled)
        {
            _fingerIdleCounter++;
            if (_fingerIdleCounter == 6)
            {
                _swipingDelta = 0;
                _deltaDataCount = 0;
            }
        }

        UpdateDelegate();
        UpdateItemPositions();
    }

    /// <summary>
    /// Parks the list in CameraWaiting for `waitTime` seconds; `ScrollUpdate` then starts an eased
    /// move of `moveTime` seconds to the item.
    /// </summary>
    protected void GoToItemAfterTime(int itemIndex, float moveTime, float waitTime)
    {
        _cameraTargetItem = itemIndex;
        _cameraMoveTime = moveTime;
        _cameraWaitTime = waitTime;
        _scrollState = ScrollState.CameraWaiting;
    }

    protected void GoToItem(int itemIndex)
    {
        GoToItem(itemIndex, 0.2f);
    }

    /// <summary>
    /// Both loops measure the ring distance from the current item to the target, the first stepping
    /// backward and the second forward. The shorter way wins, and a tie goes forward. With 5 items,
    /// current 1 and target 4: backward 1→0→4 is 2 steps, forward is 3, so the move is −2 slots.
    /// </summary>
    protected void GoToItem(int itemIndex, float time)
    {
        int itemIndex1 = CurrentItem;
        int itemIndex2 = CurrentItem;
        int itemSpaces1 = 0;
        int itemSpaces2 = 0;


        for (int i = 0; i < itemCount; i++)
        {
            if (itemIndex1 == itemIndex)
            {
                break;
            }
            itemIndex1--;
            if (itemIndex1 < 0)
            {
                itemIndex1 = itemCount - 1;
            }
            itemSpaces1++;
        }

        for (int i = 0; i < itemCount; i++)
        {
            if (itemIndex2 == itemIndex)
            {
                break;
            }
            itemIndex2++;
            if (itemIndex2 >= itemCount)
            {
                itemIndex2 = 0;
            }
            itemSpaces2++;
        }

        int itemToMove = 0;
        if (itemSpaces2 > itemSpaces1)
        {
            itemToMove = -itemSpaces1;
        }
        else
        {
            itemToMove = itemSpaces2;
        }

        int lowestInvalidIndex = (itemCount - 1);
        itemIndex = Mathf.Min(lowestInvalidIndex, itemIndex);
        itemIndex = Mathf.Max(itemIndex, 0);
        if (repeating)
        {
            // First brings a position more than half a slot outside the bounds back by one loop,
            // so the move starts from the matching in-range coordinate.
            if (_currentPosition < _scrollMinPosition - _distanceBetweenItems * 0.5f)
            {
                _currentPosition += _fullScrollingLength + _distanceBetweenItems;
            }
            else if (_currentPosition > _scrollMaxPosition + _distanceBetweenItems * 0.5f)
            {
                _currentPosition -= _fullScrollingLength + _distanceBetweenItems;
            }

            _cameraMovementPosition = itemIndex * _distanceBetweenItems + _springLength;
            _cameraMoveTime = time;
            _cameraMoveTimePosition = 0;
            _cameraStartingPosition = _currentPosition;
            // The length first closes the gap from the current position to the current item's
            // slot, then adds the signed slot count. The move therefore crosses the wrap point
            // when that way is shorter.
            _cameraMovementLength = itemToMove * (_distanceBetweenItems) + (CurrentItem * _distanceBetweenItems + _springLength - _currentPosition);
            _swipingDelta = 0;
            _scrollState = ScrollState.CameraMoving;
        }
        else
        {
            _cameraMovementPosition = itemIndex * _distanceBetweenItems + _springLength;
            _cameraMoveTime = time;
            _cameraMoveTimePosition = 0;
            _cameraStartingPosition = _currentPosition;
            // Without wrapping, the move goes straight to the target slot computed from the
            // clamped index.
            _cameraMovementLength = _cameraMovementPosition - _currentPosition;
            _swipingDelta = 0;
            _scrollState = ScrollState.CameraMoving;
        }

    }

    /// <summary>
    /// The listener is called only when the centred index changes. Because `_previousItem` starts
    /// at -1, the first update always reports.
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
            // Limits the position to the range from 0 to the end of the last spring, which keeps
            // overshoots within one spring length on either side.
            _currentPosition = Mathf.Max(Mathf.Min(_currentPosition, _fullScrollingLength + _springLength * 2f), 0);
        }

        // When all items fit in the visible slots, every item is shown regardless of distance.
        bool onlyShowVisible = itemCount <= visibleItemCount;

        for (int i = 0; i < itemCount; i++)
        {

            float itemPosition = i * _distanceBetweenItems + _springLength;
            float movementAmount = itemPosition - _currentPosition;
            // in the end item, but keep going on the first... so add the remaining to go to the beginning to the distance

            if (repeating)
            {
                // An item more than half a loop away is shown on the nearer side instead. With
                // fewer items than visible slots, the shift is a whole ring of `visibleItemCount`
                // slots rather than a loop of `itemCount`.
                if (movementAmount > (_fullScrollingLength + _distanceBetweenItems) * 0.5f)
                {
                    if (visibleItemCount > itemCount)
                    {
                        movementAmount -= (visibleItemCount) * (_distanceBetweenItems);
                    }
                    else
                    {
                        movementAmount -= _fullScrollingLength + _distanceBetweenItems;
                    }

                }
                else if (movementAmount < -(_fullScrollingLength + _distanceBetweenItems) * 0.5f)
                {
                    if (visibleItemCount > itemCount)
                    {
                        movementAmount += (visibleItemCount) * (_distanceBetweenItems);
                    }
                    else
                    {
                        movementAmount += _fullScrollingLength + _distanceBetweenItems;
                    }
                }
            }

            float absoluteMovementAmount = Mathf.Abs(movementAmount);
            if (onlyShowVisible || absoluteMovementAmount <= _distanceItemVisible)
            {
                GameObject objectAtIndex = ObjectAtIndex(i, true);


                // A hidden item was left inactive, so it is activated and parented again when it
                // comes back into range.
                if (objectAtIndex.transform.parent == null || !objectAtIndex.activeSelf)
                {
                    objectAtIndex.transform.SetParent(transform);
                    objectAtIndex.SetActive(true);
                }


                float offset = 0;
                float phaseLength = Mathf.PI;
                // `x` is the signed distance from the centre as a fraction of
                // `_distanceItemVisible`, so visible items fall between −1 and 1.
                float x = movementAmount / _distanceItemVisible;
                if (nonlinear == NonLinearType.Exponential)
                {
                    // For example, with `distanceModifier` 1.3, x = 1 maps to −1 and x = 0.5 maps
                    // to about −1.41.
                    x = (1 + Mathf.Pow(Mathf.Abs(x - Mathf.Sign(x)), distanceModifier)) * -Mathf.Sign(x);
                }
                else if (nonlinear == NonLinearType.Split)
                {
                    Vector2 x1;
                    Vector2 x2;
                    float absX = Mathf.Abs(x);

                    // The Split curve is two straight segments: from the origin to
                    // `splitPosition`, then from there to (1, 1). Each segment's line passes
                    // through `splitPosition`, so `b` is computed from it in both cases.
                    if (absX < splitPosition.x)
                    {
                        x1 = Vector2.zero;
                        x2 = splitPosition;
                    }
                    else
                    {
                        x1 = splitPosition;
                        x2 = new Vector2(1, 1);
                    }

                    float m = (x2.y - x1.y) / (x2.x - x1.x);
                    float b = splitPosition.y - (m * splitPosition.x);

                    x = Mathf.Sign(x) * (m * (absX) + b);

                }


                // The angle is π/2 at the centre. Linear x = 0 puts the item at the front middle
                // (offset −1), x = ±0.5 at the left or right edge, and x = ±1 at the back middle
                // (offset 1).
                x = (x * phaseLength) + Mathf.PI / 2f;
                if (vertical)
                {
                    float sin = -Mathf.Sin(x);
                    offset = -Mathf.Cos(x);
                    objectAtIndex.transform.localPosition = new Vector3(sin * ringHeight * 0.5f, offset * ringWidth / 2f, 1);
                }
                else
                {
                    float sin = -Mathf.Cos(x);
                    offset = -Mathf.Sin(x);
                    objectAtIndex.transform.localPosition = new Vector3(sin * ringWidth * 0.5f, offset * ringHeight / 2f, 1);
                }
                // The front item (offset −1) gets scale 1 and an item at the back gets 1 −
                // `minObjectScale`; with 0.5, the back item is half size. The result is then
                // capped at `itemScaleFactor`.
                float scaleShouldBe = 1 - minObjectScale * ((offset + 1) * 0.5f);
                scaleShouldBe = Mathf.Min(scaleShouldBe * itemScaleFactor, itemScaleFactor);
                objectAtIndex.transform.localScale = new Vector3(scaleShouldBe, scaleShouldBe, objectAtIndex.transform.localScale.z);


                Canvas canvas = objectAtIndex.GetComponent<Canvas>();
                if (canvas != null)
                {
                    // Larger, nearer items draw over smaller ones: scale 1 gives order −500 and
                    // scale 0.5 gives −750.
                    canvas.sortingOrder = -1000 + (int)(scaleShouldBe * 500f);
                }


                float opacityShouldBe = 0;
                // Rescales the item's scale so that the back of the ring reads 0 and the front
                // reads 1 (with `itemScaleFactor` 1).
                float opacityMin = (scaleShouldBe - (1 - minObjectScale)) / (minObjectScale);
                if (opacityMin > 0.95f)
                {
                    opacityShouldBe = 1;
                }
                else if (opacityMin > 0.8f)
                {
                    opacityShouldBe = minObjectOpacity + (0.9f) * (1 - minObjectOpacity);
                }
                else if (opacityMin > 0.7f)
                {
                    opacityShouldBe = minObjectOpacity + (opacityMin) * (1 - minObjectOpacity);
                }
                else
                {
                    // Below 0.7 the fade is quadratic. With `minObjectOpacity` 0.5 and a value of
                    // 0.5, opacity is 0.5 + 0.25 × 0.5 = 0.625.
                    opacityShouldBe = minObjectOpacity + (opacityMin * opacityMin) * (1 - minObjectOpacity);
                }




                CardCarouselItem item = objectAtIndex.GetComponent<CardCarouselItem>();
                if (item != null)
                {
                    item.SetOpacity(opacityShouldBe);
                }

            }
            else
            {

                // Out-of-range items are still fetched with loading on, so each index from 0 to
                // `itemCount` - 1 has an object every frame.
                GameObject objectAtIndex = ObjectAtIndex(i, true);
                bool wasActive = objectAtIndex.activeSelf;
                objectAtIndex.SetActive(false);
                objectAtIndex.transform.SetParent(transform);


                // `ObjectHidden` fires only for items that were active before this call, so an
                // item is reported once each time it leaves the visible range.
                if (objectAtIndex != null && objectAtIndex.transform.parent == transform && wasActive)
                {
                    objectAtIndex.SetActive(false);
                    ObjectHidden(objectAtIndex);
                }
            }

        }
    }

    public override void TouchBegan(int id, Vector2 position)
    {
        // A second finger is ignored while one is already tracked.
        if (_currentTouchIndex > -2)
        {
            Debug.Log("Current touch found, discard touch");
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
        // Scrolling is computed from the list position at touch start minus the finger's travel.
        // Setting the state to None stops any fling or eased move under the finger.
        _swipeStartListPosition = _currentPosition;
        _fingerIdleCounter = 0;
        _swipingDelta = 0;
        _deltaDataCount = 0;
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
            // The per-event movement becomes the fling speed that `TouchEnded` may use.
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

        // we check if the finger has moved more than 'distanceToStartScrolling' 
        // (this is done so the user can tap on items)        
        if (_touchMovedEnoughToStartScrolling == false)
        {
            // Moves of 3 units or less leave the list still so taps reach the items. Crossing the
            // threshold restarts the swipe from here, so the list does not jump by the threshold
            // distance.
            if (Mathf.Abs(delta) > _distanceToStartScrolling)
            {
                _touchMovedEnoughToStartScrolling = true;
                _swipeStartPosition = vertical ? position.y : position.x;
                delta = 0;
            }
            else
            {
                return;
            }
        }

        _deltaDataCount++;
        _fingerIdleCounter = 0;

        _currentPosition = _swipeStartListPosition - delta;
        if (_currentPosition < _scrollMinPosition)
        {
            if (repeating)
            {
                _currentPosition += _fullScrollingLength + _distanceBetweenItems;
            }
            else
            {
                // Rubber band: the overshoot is divided by 200 and capped at 1, then eased with a
                // sine, so dragging 100 past the end shows about 0.71 spring lengths. The list
                // never goes beyond one spring length.
                float x = Mathf.Min(Mathf.Abs((_currentPosition - _scrollMinPosition) / 200f), 1f);
                float sin = Mathf.Sin(x * Mathf.PI / 2f) * _springLength;

                _currentPosition = _scrollMinPosition - sin;
            }
        }
        else if (_currentPosition > _scrollMaxPosition)
        {
            if (repeating)
            {
                _currentPosition -= _fullScrollingLength + _distanceBetweenItems;
            }
            else
            {
                float x = Mathf.Min(Mathf.Abs((_currentPosition - _scrollMaxPosition) / 200f), 1f);
                float sin = Mathf.Sin(x * Mathf.PI / 2f) * _springLength;
                _currentPosition = _scrollMaxPosition + sin;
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

        // A swipe with fewer than two moves after the threshold gives no fling.
        if (_deltaDataCount < 2)
        {
            _swipingDelta = 0;
        }

        if (Mathf.Abs(_swipingDelta) > 0.1f)
        {
            _scrollState = ScrollState.Sliding;
            // The fling speed is clamped to ±40.
            _swipingDelta = Mathf.Min(_swipingDelta, MAX_SCROLL_SWIPING_DELTA);
            _swipingDelta = Mathf.Max(_swipingDelta, -MAX_SCROLL_SWIPING_DELTA);
        }
        else if (snapToClosest)
        {
            GoToItem(_currentItem);
        }

        // Releasing a non-repeating list past an end always starts the spring back, overriding a
        // fling or snap chosen above.
        if (repeating == false)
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

    }



    /// <summary>
    /// Only stops tracking the touch; the scroll state and position are left as they are.
    /// </summary>
    public override void TouchCanceled(int id)
    {
        if (id == _currentTouchIndex)
        {
            _currentTouchIndex = -2;
            Debug.Log("Touch " + id + " canceled");
        }
    }

    public void CancelAllTouches()
    {
        // Forgets the tracked touch. Its later move and end events are then ignored because they
        // no longer match.
        _currentTouchIndex = -2;
    }

    /// <summary>
    /// `ItemSelected` receives the object for the newly centred index together with the ring that
    /// changed.
    /// </summary>
    public interface Listener
    {
        void ItemSelected(GameObject item, RingViewBehavior sender);
    }
}
