/*
 * Turns touches and the left mouse button into begin, move, end and cancel callbacks for a UI
 * rectangle, with positions converted to its local space through the UI camera. Each frame it
 * forwards touch phases and tracks the fingers that began inside, or anywhere when that is
 * allowed. It falls back to the mouse only when no finger is down and then calls ScrollUpdate;
 * with touchEnabled off, only ScrollUpdate runs. The mouse uses id -1 so subclasses can tell it
 * from fingers.
 */
using System.Collections.Generic;
using UnityEngine;
using CalbeDex;

public abstract partial class TouchArea : MonoBehaviour 
{
    [SerializeField]
    [ReadOnlyInInspector]
    protected Camera uiCamera;
    
    [HideInInspector]
    public bool allowTouchFromAnywhere;
	
	[HideInInspector]
    public bool touchEnabled = true;

	private bool _mouseButtonDown;

	private readonly HashSet<int> _touchesDown = new HashSet<int>();
 
	// Reads touches and mouse input
	private void Start()
    {
		uiCamera = SingletonBase<UICamera>.Instance.GetUICamera();
    }
	
	private void Update()
	{
		if (!touchEnabled)
		{
			ScrollUpdate();
		}
		else
		{
			bool touchActive = _touchesDown.Count > 0;
			RectTransform rectTransform = GetComponent<RectTransform>();
			foreach (Touch touch in Input.touches)
			{
				Vector2 position;
				// Every touch is converted, but only a Began inside the rectangle starts tracking;
				// moves and ends go out for any finger, and subclasses filter them by id.
				RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, touch.position, uiCamera, out position);
				if (touch.phase == TouchPhase.Began)
				{
					if (allowTouchFromAnywhere || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, touch.position, uiCamera))
					{
						TouchBegan(touch.fingerId, position);
                        _touchesDown.Add(touch.fingerId);
						touchActive = true;
					}
				}
				else if (touch.phase == TouchPhase.Moved)
				{
					TouchMoved(touch.fingerId, position);
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					TouchEnded(touch.fingerId, position);
                    _touchesDown.Remove(touch.fingerId);
				}
                else if (touch.phase == TouchPhase.Canceled)
                {
                    TouchCanceled(touch.fingerId);
                    _touchesDown.Remove(touch.fingerId);
                }
			}
			// The mouse path is skipped while any finger is down, so touch and mouse are not
			// handled in the same frame.
			if (!touchActive)
			{
				Vector2 localMousePosition;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, new Vector2(Input.mousePosition.x, Input.mousePosition.y), uiCamera, out localMousePosition);
				if (Input.GetMouseButtonDown(0) && (allowTouchFromAnywhere || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, Input.mousePosition, uiCamera)))
				{
                    TouchBegan(-1, localMousePosition);
					_mouseButtonDown = true;
				}
				// While the button is held, a move is sent every frame even if the mouse has not
				// moved.
				if (_mouseButtonDown)
				{
                    TouchMoved(-1, localMousePosition);
				}
				if (Input.GetMouseButtonUp(0))
				{
                    TouchEnded(-1, localMousePosition);
					_mouseButtonDown = false;
				}
			}
			// This runs after all input callbacks so that the scroll logic sees this frame's
			// touches.
			ScrollUpdate();
		}
	}
	
	abstract public void ScrollUpdate();

    abstract public void TouchBegan(int id, Vector2 position);

    abstract public void TouchMoved(int id, Vector2 position);

    abstract public void TouchEnded(int id, Vector2 position);

    abstract public void TouchCanceled(int id);
}
