/*
 * Base for sprite-swapping toggle buttons. Subclasses load their initial state in InitToggle,
 * called from Start, and react in OnToggleValueChange after each click flips _isToggled. The Image
 * then shows the matching sprite.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public abstract class ToggleButton : MonoBehaviour
{
    [SerializeField]
    protected bool _isToggled = true;

    [SerializeField]
    private Sprite _toggledSprite = null;
    [SerializeField]
    private Sprite _untoggledSprite = null;

    UnityAction _onClickAction = null;

    protected abstract void InitToggle();
    protected abstract void OnToggleValueChange();

    protected void OnEnable()
    {
        if (_onClickAction == null)
        {
            // Cached so OnDisable removes the same delegate instance OnEnable added.
            _onClickAction = () => { OnToggleOnClick(); };
        }

        GetComponent<Button>().onClick.AddListener(_onClickAction);
    }

    protected void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(_onClickAction);
    }

    protected void Start()
    {
        InitToggle();
    }

    protected void OnToggleOnClick()
    {
        // The flip happens before the subclass hook so it sees the new value; graphics update
        // last.
        _isToggled = !_isToggled;

        OnToggleValueChange();

        UpdateToggleGraphics();
    }

    protected virtual void UpdateToggleGraphics()
    {
        GetComponent<Image>().sprite = _isToggled ? _toggledSprite : _untoggledSprite;
    }
}
