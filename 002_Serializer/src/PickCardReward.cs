/*
 * Sets up one reward card's visuals from a reward type and a rarity/amount pair, then plays a
 * checkmark when it is collected. InitCard looks up sprites in five inspector tables, takes the
 * first entry whose reward type or rarity matches, and applies them. A missing icon or shine hides
 * its Image, while a missing background falls back to _defaultBG. The amount is shown as a
 * plus-prefixed label. InitCard prepares the checkmark that CollectCard later animates, so it runs
 * first.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using URandom = UnityEngine.Random;
using Utils;

public class PickCardReward : MonoBehaviour
{

    [Header("Data")]
    [SerializeField]
    private RaritySpriteTuple[] _rarityBackgrounds;
    [SerializeField]
    private RaritySpriteTuple[] _rarityTopShine;
    [SerializeField]
    private RaritySpriteTuple[] _rarityBottomShine;
    [SerializeField]
    private RewardTypeSpriteTuple[] _textIcons;
    [SerializeField]
    private RewardTypeSpriteTuple[] _rewardTypeIcons;
    [SerializeField]
    private Sprite _defaultBG;

    [Header("Components")]
    [SerializeField]
    private Text _textLabel;
    [SerializeField]
    private Image _textIcon;
    [SerializeField]
    private Image _cardIcon;
    [SerializeField]
    private Image _bg;
    [SerializeField]
    private Image _topShine;
    [SerializeField]
    private Image _bottomShine;
    [SerializeField]
    private AnimatedElement _checkmark;

    /// <summary>
    /// Length of the checkmark's in-animation, read straight from the AnimatedElement.
    /// </summary>
    public float GetCheckMarkAnimationLength
    {
        get
        {
            return _checkmark.GetAnimationLengthIN;
        }
    }

    public void InitCard(RewardType rewardType, RarityIntTuple rarityIntTuple)
    {
        #region find the icon to use
        Sprite textIcon = null;
        // Linear scan. When two entries share a reward type the earliest wins, and an empty table
        // leaves the sprite null.
        for (int i = 0; i < _textIcons.Length; i++)
        {
            if (_textIcons[i].rewardType == rewardType)
            {
                textIcon = _textIcons[i].icon;
                break;
            }
        }

        Sprite rewardTypeIcon = null;
        for (int i = 0; i < _rewardTypeIcons.Length; i++)
        {
            if (_rewardTypeIcons[i].rewardType == rewardType)
            {
                rewardTypeIcon = _rewardTypeIcons[i].icon;
                break;
            }
        }

        Sprite bg = null;
        // The rarity tables are matched on rarityIntTuple.Rarity only, so the amount plays no part
        // in choosing sprites.
        for (int i = 0; i < _rarityBackgrounds.Length; i++)
        {
            if (_rarityBackgrounds[i].rarity == rarityIntTuple.Rarity)
            {
                bg = _rarityBackgrounds[i].sprite;
                break;
            }
        }

        Sprite topSHine = null;
        for (int i = 0; i < _rarityTopShine.Length; i++)
        {
            if (_rarityTopShine[i].rarity == rarityIntTuple.Rarity)
            {
                topSHine = _rarityTopShine[i].sprite;
                break;
            }
        }

        Sprite bottomShine = null;
        for (int i = 0; i < _rarityBottomShine.Length; i++)
        {
            if (_rarityBottomShine[i].rarity == rarityIntTuple.Rarity)
            {
                bottomShine = _rarityBottomShine[i].sprite;
                break;
            }
        }

        #endregion

        #region apply
        // A null sprite hides the whole icon object instead of showing an Image with no sprite.
        if (textIcon != null)
            _textIcon.sprite = textIcon;
        else
            _textIcon.gameObject.SetActive(false);

        if (rewardTypeIcon != null)
            _cardIcon.sprite = rewardTypeIcon;
        else
            _cardIcon.gameObject.SetActive(false);

        // Unlike the icons, the background is never hidden: an unmatched rarity uses _defaultBG.
        if (bg != null)
            _bg.sprite = bg;
        else
            _bg.sprite = _defaultBG;

        if (topSHine != null)
            _topShine.sprite = topSHine;
        else
            _topShine.gameObject.SetActive(false);

        if (bottomShine != null)
            _bottomShine.sprite = bottomShine;
        else
            _bottomShine.gameObject.SetActive(false);

        // For an amount of 50 the label reads "+50".
        _textLabel.text = "+" + rarityIntTuple.IntValue;

        // Puts the checkmark in its starting state here so CollectCard's PlayInAnimation can run
        // it later.
        _checkmark.SetInAnimationState();
        #endregion
    }

    public void CollectCard()
    {
        _checkmark.PlayInAnimation();
    }

    #region internal structs
    /// <summary>
    /// Inspector row pairing a rarity with the sprite shown for it.
    /// </summary>
    [Serializable]
    private struct RaritySpriteTuple
    {
        public Rarity rarity;
        public Sprite sprite;
    }

    /// <summary>
    /// Inspector row pairing a reward type with its icon sprite.
    /// </summary>
    [Serializable]
    private struct RewardTypeSpriteTuple
    {
        public RewardType rewardType;
        public Sprite icon;
    }
    #endregion
}
