/*
 * Raises an event carrying this button's inspector-set true/false value whenever the required
 * Button is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BooleanDialogButton : MonoBehaviour
{
    // Value of the Button
    [SerializeField]
    private bool _buttonValue = false;

    // Delegate
    public delegate void DoOnBooleanDialogButtonOnClick(bool buttonValue);

    // Events
    public event DoOnBooleanDialogButtonOnClick OnBooleanDialogButtonOnClick = delegate (bool buttonValue) { };


    // Actions
    private void Awake()
    {
        var button = GetComponent<Button>();
        // The listener is attached in Awake, so subscribers added later still receive clicks.
        button.onClick.AddListener(() =>
        {
            NotifyOnClick();
        });
    }

    private void NotifyOnClick()
    {
        // The event starts as an empty delegate, so this check only matters if subscribers null it
        // out.
        if (OnBooleanDialogButtonOnClick != null) OnBooleanDialogButtonOnClick(_buttonValue);
    }
}
