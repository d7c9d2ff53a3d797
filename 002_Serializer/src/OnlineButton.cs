/*
 * Extends MultiImageButton so that a mask's top edge follows the button state. Awake records the
 * mask's starting top offset as the default. After each sprite swap, Highlighted and Pressed move
 * the top offset to highlightOffsetY, Normal restores the default, and Disabled leaves it
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineButton : MultiImageButton {
    public RectTransform mask;
    public float highlightOffsetY;
    public float defaultOffsetY;

    protected override void Awake() {
        base.Awake();
        // Replaces any inspector value of defaultOffsetY with the mask's current top offset.
        defaultOffsetY = mask.offsetMax.y;
    }

    protected override void SpriteSwapped(Selectable.SelectionState state) {
        base.SpriteSwapped(state);
        switch (state) {
            case Selectable.SelectionState.Highlighted:
                mask.offsetMax = new Vector2(mask.offsetMax.x, highlightOffsetY);
                break;
            case Selectable.SelectionState.Pressed:
                mask.offsetMax = new Vector2(mask.offsetMax.x, highlightOffsetY);
                break;
            case Selectable.SelectionState.Normal:
                mask.offsetMax = new Vector2(mask.offsetMax.x, defaultOffsetY);
                break;
            case Selectable.SelectionState.Disabled:
                break;
        }
    }
}
