/*
 * Extends a sound button so that each selection-state change also swaps sprites on extra images
 * and moves extra objects to per-state anchored positions, before the base transition runs.
 * Entries with no image or object are skipped, and only the Normal, Highlighted and Pressed states
 * change anything. Subclasses can override SpriteSwapped to react when a sprite is actually
 * replaced.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class MultiImageButton : SoundButton
{
    public OffsettableObject[] objectsToOffset;
    public SwappableImage[] otherImagesToSwap;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        foreach (SwappableImage image in this.otherImagesToSwap)
        {
            if (image.image == null)
                continue;

            switch (state)
            {
                case SelectionState.Normal:
                    if (image.normalSprite != null)
                    {
                        image.image.sprite = image.normalSprite;
                        SpriteSwapped(SelectionState.Normal);
                    }
                    break;

                case SelectionState.Highlighted:
                    // Highlighted falls back to the normal sprite when none is set, and the hook
                    // then reports Normal, the state actually shown.
                    if (image.highlightedSprite != null)
                    {
                        image.image.sprite = image.highlightedSprite;
                        SpriteSwapped(SelectionState.Highlighted);
                    }
                    else
                    {
                        if (image.normalSprite != null)
                        {
                            image.image.sprite = image.normalSprite;
                            SpriteSwapped(SelectionState.Normal);
                        }
                    }
                    break;

                case SelectionState.Pressed:
                    // With no pressed sprite the image keeps whatever it showed before, unlike
                    // Highlighted.
                    if (image.pressedSprite != null)
                    {
                        image.image.sprite = image.pressedSprite;
                        SpriteSwapped(SelectionState.Pressed);
                    }
                    break;

                // Other states, such as disabled, leave the image as it is.
                default:
                    break;
            }
        }

        foreach (OffsettableObject image in this.objectsToOffset)
        {
            if (image.obj == null)
                continue;

            // The object needs a RectTransform; otherwise GetComponent returns null and the
            // assignment throws.
            switch (state)
            {
                case SelectionState.Normal:
                    image.obj.GetComponent<RectTransform>().anchoredPosition = image.normalPos;
                    break;

                case SelectionState.Highlighted:
                    image.obj.GetComponent<RectTransform>().anchoredPosition = image.highlightedPos;
                    break;

                case SelectionState.Pressed:
                    image.obj.GetComponent<RectTransform>().anchoredPosition = image.pressedPos;
                    break;

                default:
                    break;
            }
        }


        // Runs after the extra images and offsets, so the button's own transition still happens.
        base.DoStateTransition(state, instant);
    }

    /// <summary>
    /// Called once per image whose sprite was replaced, so several swappable images yield several
    /// calls for one transition; empty here.
    /// </summary>
    protected virtual void SpriteSwapped(SelectionState state)
    {

    }

    [Serializable]
    public partial class OffsettableObject
    {
        public Vector2 normalPos, highlightedPos, pressedPos;
        public GameObject obj;
    }

    [Serializable]
    public class SwappableImage
    {
        public Image image;
        public Sprite disabledSprite;
        public Sprite highlightedSprite;
        public Sprite normalSprite;
        public Sprite pressedSprite;
    }
}
