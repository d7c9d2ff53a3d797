/*
 * Extends the toggle graphics update so the first Text found on this object or its children takes
 * the toggled or untoggled label colour, after the base graphics are updated.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds label colour functionality to the ToggleButton.
/// </summary>
public abstract class LabeledToggleButton : ToggleButton {

    [SerializeField] private Color _toggledLabelColor;
    [SerializeField] private Color _untoggledLabelColor;

    protected override void UpdateToggleGraphics()
    {
        base.UpdateToggleGraphics();

        GetComponentInChildren<Text>().color = _isToggled ? _toggledLabelColor : _untoggledLabelColor;
    }
}
