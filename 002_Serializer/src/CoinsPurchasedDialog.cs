/*
 * Reward dialog that shows "+amount" and picks a coin picture from parallel threshold and sprite
 * lists before queueing itself. Its show routine first hides the animated children, then plays the
 * dialog's own in-animation, then starts each child's in-animation in turn. Once every child has
 * finished, it enables the close button. Close and back button only invoke the stored callback,
 * which is left to do the closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinsPurchasedDialog : Dialog<CoinsPurchasedDialog>
{
    [SerializeField]
    protected Text coinText;

    [SerializeField]
    protected Image coinImage;

    [SerializeField]
    private List<Sprite> coinAmountSprites;

    [SerializeField]
    private List<int> spriteCoinAmount;

    [SerializeField]
    private Button _closeButton;

    public delegate void ClickCloseDelegate();
    private ClickCloseDelegate OnClickClose;

    // Method to show the dialog
	public void Show(int coinAmount) 
    {
        // Example: 250 shows as "+250".
        coinText.text = "+" + coinAmount.ToString();
        var sprite = GetSpriteForCoins(coinAmount);
        if (sprite != null)
        {
            coinImage.sprite = sprite;
        }

		DialogManager.Instance.QueueDialog(this);
    }

    public void Show(int coinAmount, ClickCloseDelegate doAfterClick)
    {
        // The callback is stored before display. The one-argument Show leaves any earlier callback
        // in place.
        OnClickClose = doAfterClick;
        Show(coinAmount);
    }

    protected override IEnumerator ShowRoutine()
    {
        // Deactivate stuff before showing
        var animatedElements = GetComponentsInChildren<AnimatedElement>();
        for (int i = 0; i < animatedElements.Length; i++)
        {
            // Hidden here so they do not appear before the dialog's own animation ends.
            animatedElements[i].gameObject.SetActive(false);
        }

        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);

        // Play dialog animation [one time as normal dialog]
        if (_inAnimation != null)
            yield return StartCoroutine(_inAnimation.AnimationRoutine(GetComponentInChildren<DialogElement>().transform));

        // Reactivate elements with their in/idle animations
        int completedAnimations = 0;
        for (int i = 0; i < animatedElements.Length; i++)
        {
            // Starts are staggered by 0.15 seconds per index, so the third element begins at 0.3
            // seconds.
            StartCoroutine(animatedElements[i].GetInAnimation(i * 0.15f, null, null, delegate ()
            {
                completedAnimations++;
                // With no AnimatedElement children this callback never runs, so this routine does
                // not enable the close button.
                if (completedAnimations >= animatedElements.Length)
                {
                    _closeButton.interactable = true;
                }
            }));
        }

        yield return null;
    }

    /// <summary>
    /// Returns the sprite for the first threshold the amount does not exceed. Otherwise it returns
    /// the last sprite, or null if the lists are missing, empty or unequal in length. Example:
    /// thresholds [100, 500, 1000] and amount 300 give sprite index 1; 2000 gives the last.
    /// Thresholds need ascending order for this to pick the smallest match.
    /// </summary>
    public Sprite GetSpriteForCoins(int coinAmount)
    {
        // Make sure we are configured properly
        if (spriteCoinAmount != null && coinAmountSprites != null && spriteCoinAmount.Count == coinAmountSprites.Count && coinAmountSprites.Count > 0)
        {
            var lastSprite = coinAmountSprites[coinAmountSprites.Count - 1];
            for (int i = 0; i < spriteCoinAmount.Count; i++)
            {
                if (coinAmount <= spriteCoinAmount[i])
                {
                    return coinAmountSprites[i];
                }
            }

            // Otherwise use the last one
            return lastSprite;
        }

        // Else return Null
        return null;
    }

    public void OnClickedClose()
    {
        if (OnClickClose != null) OnClickClose();
    }

    public override void CloseDialogWithBackButton()
    {
        if (OnClickClose != null) OnClickClose();
    }
}
