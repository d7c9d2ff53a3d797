/*
 * Label that shows a text with an icon sprite and can switch its whole GameObject on or off.
 */
using UnityEngine;

using UnityEngine.UI;

public class RewardLabelWithIcon : MonoBehaviour
{
    [SerializeField]
    private Text _text;
    [SerializeField]
    private Image _iconImage;

    public void SetActive(bool setActive)
    {
        gameObject.SetActive(setActive);
    }
    public void SetText(string text, Sprite icon)
    {
        _text.text = text;
        _iconImage.sprite = icon;
    }
}
