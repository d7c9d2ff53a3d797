/*
 * Makes the sibling Button step back one screen. A listener cached on first enable stays
 * subscribed while the component is enabled, and a click calls TransitionToPreviousScreen on the
 * parent MenuScreenBase's MenuHandler.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBackButton : MonoBehaviour
{
    UnityEngine.Events.UnityAction _onclickAction;

    private void OnEnable() {
        if (_onclickAction == null) {
            _onclickAction = () => OnMenuBackButtonOnClick();
        }
        SubscribeToButtonEvents(true);
    }

    private void OnDisable() {
        SubscribeToButtonEvents(false);
    }

    private void SubscribeToButtonEvents(bool subscribe) {
        Button myButton = GetComponent<Button>();
        if (myButton != null) {
            // Removing before adding leaves at most one copy of the listener on the button.
            myButton.onClick.RemoveListener(_onclickAction);
            if (subscribe) {
                myButton.onClick.AddListener(_onclickAction);
            }
        }
    }

    void OnMenuBackButtonOnClick() {
        MenuHandler menuHandler = GetComponentInParent<MenuScreenBase>().MenuHandlerScript;
        if (menuHandler != null) {
            menuHandler.TransitionToPreviousScreen();
        }
    }
}
