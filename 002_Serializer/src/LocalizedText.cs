/*
 * Text that takes its font from the current localization font family.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : Text
{
    protected override void Start () {
        base.Start();
        font = LocalizationManager.Instance.GetCurrentFontFamily();
    }
}
