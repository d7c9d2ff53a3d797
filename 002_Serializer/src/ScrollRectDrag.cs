/*
 * Lets a drag on this object scroll a separate ScrollRect. OnBeginDrag records the press point,
 * the rect's normalized position, the screen size and the rect's scroll flags, then turns the
 * rect's own scrolling off. OnDrag moves the rect relative to that snapshot, and OnEndDrag
 * restores the flags. Every handler does nothing until a rect is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class ScrollRectDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector2 _positionStart;
    [SerializeField] private ScrollRect RectToScroll;
    [SerializeField] private float Sensitivity;

    private float _horizontalStart;
    private float _verticalStart;

    private float _screenHeight;
    private float _screenWidth;

    private bool _horizontalScrolling;
    private bool _verticalScrolling;

    public ScrollRectDrag()
    {
        _positionStart = Vector2.zero;
    }

    public void SetRect(ScrollRect rect)
    {
        RectToScroll = rect;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (RectToScroll == null)
            return;

        _positionStart = eventData.pressPosition;

        _horizontalStart = RectToScroll.horizontalNormalizedPosition;
        _verticalStart = RectToScroll.verticalNormalizedPosition;

        _screenHeight = Screen.height;
        _screenWidth = Screen.width;

        _horizontalScrolling = RectToScroll.horizontal;
        _verticalScrolling = RectToScroll.vertical;

        RectToScroll.horizontal = false;
        RectToScroll.vertical = false;
    }

    public void OnDrag(PointerEventData data)
    {
        if (RectToScroll == null)
            return;

        // The offset is measured from the press point and divided by the screen size, so dragging
        // left or down raises the position. On a 1000 px wide screen, a 250 px drag to the left
        // with Sensitivity 2 adds 0.5 to horizontalNormalizedPosition.
        float x = _positionStart.x - data.position.x;
        float y = _positionStart.y - data.position.y;

        x /= _screenWidth;
        y /= _screenHeight;

        x *= Sensitivity;
        y *= Sensitivity;

        RectToScroll.horizontalNormalizedPosition = _horizontalStart + x;
        RectToScroll.verticalNormalizedPosition = _verticalStart + y;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (RectToScroll == null)
            return;

        RectToScroll.horizontal = _horizontalScrolling;
        RectToScroll.vertical = _verticalScrolling;
    }
}
