/*
 * Base for popups. It gives each popup its own Canvas and GraphicRaycaster, resets its placement
 * and sorting whenever it is enabled, and selects a chosen button on the first Update after
 * enabling. It also reports dismissal to a MenuHandler found among its parents.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PopupBase : MonoBehaviour
{
    public GameObject firstSelectedButton;

    protected Canvas _canvas;
    protected int _sortingOrder = 1;
    private MenuHandler _menuHandlerScript;
    private bool _firstFrame;

    protected MenuHandler MenuHandlerScript
    {
        get
        {
            // Looked up lazily from the parents; Start also fills the field.
            if (_menuHandlerScript == null)
                _menuHandlerScript = GetComponentInParent<MenuHandler>();
            return _menuHandlerScript;
        }

        private set
        {
            _menuHandlerScript = value;
        }
    }

    protected virtual void Awake()
    {
        // Its own canvas lets the sorting order set in OnEnable override the parent's, and the
        // raycaster lets its buttons receive clicks.
        _canvas = gameObject.AddComponent<Canvas>();
        _canvas.sortingLayerName = "UI";

        gameObject.AddComponent<GraphicRaycaster>();
    }

    protected virtual void Start()
    {
        _menuHandlerScript = GetComponentInParent<MenuHandler>();
    }

    protected virtual void OnEnable()
    {
        var rect = GetComponent<RectTransform>();

        rect.localPosition = new Vector3(0, 0, 0);
        rect.localScale= new Vector3(1, 1, 1);

        _canvas.overrideSorting = true;
        // Uses the value from SetSortingOrder, which only takes effect at the next enable.
        _canvas.sortingOrder = _sortingOrder;
        _canvas.sortingLayerName = "UI";
		_firstFrame = true;
    }

    protected virtual void OnDisable()
    {
        // The handler is only known if Start or the property getter found one.
        if (_menuHandlerScript != null)
        {
            _menuHandlerScript.PopupDismissed(this);
        }
    }

	protected virtual void Update()
	{
		if (_firstFrame)
		{
			_firstFrame = false;
			OnFirstFrame();
		}
	}

    protected void OnFirstFrame()
    {
        EventSystem.current.SetSelectedGameObject(firstSelectedButton);
    }

	public virtual void Hide()
	{
        this.gameObject.SetActive(false);
	}

    public void SetSortingOrder(int order)
    {
        _sortingOrder = order;
    }

}
