/*
 * Inspector-editable record that pairs a menu with its button, mask rectangle and images.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[Serializable]
public class NavigationButton
{
    public Utils.Menus menu;
    public RectTransform rectMask;
    public Button button;
    public Image[] Images;
}
