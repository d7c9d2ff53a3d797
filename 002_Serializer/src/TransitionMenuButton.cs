/*
 * On click, passes its configured menu name to the static OnTransitionMenuButtonOnClick delegate,
 * which other code can assign or extend to act on that menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransitionMenuButton : MonoBehaviour
{
    [SerializeField]
    private string _menuToLoad;

    private UnityEngine.Events.UnityAction _onClickAction;

    /// <summary>
    /// Starts as a no-op so a click before anything is assigned does not invoke a null delegate.
    /// </summary>
    public static DoOnTransitionMenuButtonOnClick OnTransitionMenuButtonOnClick = (string menuName) => { };

    private void OnEnable()
    {
        if (_onClickAction == null)
            _onClickAction = () => { OnTransitionMenuButtonOnClickAction(); };

        GetComponent<Button>().onClick.AddListener(_onClickAction);
    }

    private void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(_onClickAction);
    }

    void OnTransitionMenuButtonOnClickAction()
    {
        OnTransitionMenuButtonOnClick(_menuToLoad);
    }

    public delegate void DoOnTransitionMenuButtonOnClick(string menuName);
}
