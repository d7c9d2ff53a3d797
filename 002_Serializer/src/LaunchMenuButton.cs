/*
 * Connects the sibling Button's click to a screen change. OnEnable builds one cached listener and
 * subscribes it, and OnDisable unsubscribes it. A click asks the MenuHandler of the parent
 * MenuScreenBase to move to the serialized menu.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Utils;

public class LaunchMenuButton : MonoBehaviour
{
    [SerializeField] private Menus _menuToLaunch;

    UnityAction _buttonOnClickListener;

    private void OnEnable() {
        // The delegate is created once, so that RemoveListener can later match the same instance.
        if (_buttonOnClickListener == null) {
            _buttonOnClickListener = () => OnLaunchButtonOnClick();
        }
        SubscribeToButtonEvents(true);
    }

    private void OnDisable() {
        SubscribeToButtonEvents(false);
    }

    private void SubscribeToButtonEvents(bool subscribe) {
        Button myButton = GetComponent<Button>();
        if(myButton != null) {
            if (_buttonOnClickListener != null) {
                // Removing before adding keeps repeated enables from stacking duplicate listeners.
                myButton.onClick.RemoveListener(_buttonOnClickListener);
            }
            if (subscribe) {
                myButton.onClick.AddListener(_buttonOnClickListener);
            }            
        }
    }

    void OnLaunchButtonOnClick() {
        MenuHandler menuHandler = GetComponentInParent<MenuScreenBase>().MenuHandlerScript;
        if(menuHandler != null) {
            menuHandler.TransitionToNextScreen(_menuToLaunch);
        }
    }
}
