using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Special Technique UI list item controller
/// </summary>
public class SecretSoccerSpecialTechniqueItem : MonoBehaviour
{
    /// <summary>
    /// Scroll item's title text
    /// </summary>
    [SerializeField]
    private Text _titleLabel;

    /// <summary>
    /// Scroll item's icon image
    /// </summary>
    [SerializeField]
    private Image _iconImage;

    /// <summary>
    /// Scroll item's description text
    /// </summary>
    [SerializeField]
    private Text _descriptionLabel;

    /// <summary>
    /// Initiates and populates the Special Technique list item
    /// </summary>
    /// <param name="titleText"> Title text </param>
    /// <param name="iconImage"> Icon image </param>
    /// <param name="descriptionText"> Description text </param>
    public void InitSpecialTechniqueItem(string titleText, Sprite iconImage, string descriptionText)
    {
        _titleLabel.text = titleText;
        _iconImage.sprite = iconImage;
        _iconImage.preserveAspect = true;
        _descriptionLabel.text = descriptionText;
    }
}
