/*
 * A single tournament prize tier widget. It stores the tier's point threshold and a click
 * callback. It has two looks: Gained tints the icon and background white and shows the gained
 * markers, and Pending greys them at 80% alpha. Icons load from Resources under Tournament/Icons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentPrizeUI : MonoBehaviour
{

    [SerializeField] private GameObject GainedSlice;
    [SerializeField] private GameObject GainedSprite;
    [SerializeField] private Image Icon;
    [SerializeField] private Image Background;
    [SerializeField] private List<Sprite> PossibleIcons;

    private OnClickTierPrize _onClickDel;

    /// <summary>
    /// Stays -1 until the manager assigns the tier's threshold through Points.
    /// </summary>
    private int points = -1;

    public Image BG
    {
        get
        {
            return Background;
        }
    }
    
    public void OnClick()
    {
        // If no callback has been registered, the click does nothing.
        if (_onClickDel!=null)
        {
            _onClickDel();
        }
    }

    public void SetOnClickEvent(OnClickTierPrize del)
    {
        _onClickDel = del;
    }

    public int Points
    {
        get
        {
            return points;
        }

        set
        {
            points = value;
        }
    }

    public void Gained()
    {
        Icon.color = Color.white;
        Background.color = Color.white;
        GainedSlice.SetActive(true);
        GainedSprite.SetActive(true);
    }

    public void Pending()
    {
        Color col = Color.gray;
        // The alpha drops so the grey tint is also slightly see-through.
        col.a = 0.8f;
        Icon.color = col;
        Background.color = col;

    }

    /// <summary>
    /// For Custom the caller-supplied name picks the sprite; for any other value the enum member's
    /// name does. If Resources.Load finds nothing, the sprite becomes null.
    /// </summary>
    public void SetIcon(PrizeIcon icon, string name = "")
    {
        if (icon == PrizeIcon.Custom)
        {
            Icon.sprite = Resources.Load<Sprite>("Tournament/Icons/" +name);
        }
        else
        {
            Icon.sprite = Resources.Load<Sprite>("Tournament/Icons/" + icon.ToString());
        }
        // Resizes the Image to the loaded sprite's pixel size, so each icon keeps its own
        // dimensions.
        Icon.SetNativeSize();
    }

    public delegate void OnClickTierPrize();


}
