/*
 * Builds prize tier widgets from a big or a small template and lays them out on one row under this
 * object. CheckPrizes asks the TournamentPrizeManager singleton for each tier's state by its point
 * value. Opened tiers are shown as gained. Pending tiers are opened, and if that succeeds they are
 * shown as gained with a pop animation. Disabling this object destroys every widget it created, so
 * the tiers have to be created again after it is re-enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentPrizeUIManager : MonoBehaviour
{
    [SerializeField] private TournamentPrizeUI TemplateBig;
    [SerializeField] private TournamentPrizeUI TemplateSmall;
    [SerializeField] private AnimationCurve PrizePopCurve;
    private List<TournamentPrizeUI> prizes;

    public void CreatePrizeTier(PrizeIcon icon, bool isBigPrize, int points, float xLoc,TournamentPrizeUI.OnClickTierPrize del, string custonIconName = "")
    {
        // The list is created on the first call, and OnDisable only clears it.
        if (prizes == null)
        {
            prizes = new List<TournamentPrizeUI>();
        }
        TournamentPrizeUI prize = null;
        if (isBigPrize)
        {
            prize = Instantiate(TemplateBig.gameObject).GetComponent<TournamentPrizeUI>();
        }
        else
        {
            prize = Instantiate(TemplateSmall.gameObject).GetComponent<TournamentPrizeUI>();
            
        }

        // The templates may be inactive scene objects, so each clone is switched on explicitly.
        prize.gameObject.SetActive(true);
        prize.SetOnClickEvent(del);
        // With worldPositionStays false, the clone keeps its local layout values relative to this
        // parent rather than its world placement.
        prize.transform.SetParent(this.gameObject.transform,false);
        prize.Points = points;
        RectTransform tr = prize.GetComponent<RectTransform>();
        // The y position is always 0, so xLoc alone spaces the tiers along a horizontal row.
        tr.anchoredPosition = new Vector2(xLoc, 0);
        prizes.Add(prize);
        prize.SetIcon(icon,custonIconName);
        
    }

    public void CheckPrizes()
    {
        if (prizes != null)
        {
            foreach (var prize in prizes)
            {
                var state = TournamentPrizeManager.Instance.GetTierState(prize.Points);
                if (state == TournamentPrizeManager.TierState.Opened)
                {
                    prize.Gained();
                }
                else if (state == TournamentPrizeManager.TierState.Pending)
                {
                    // A pending tier turns gained only when OpenTier reports success; otherwise it
                    // keeps its current look until the next check.
                    if (TournamentPrizeManager.Instance.OpenTier(prize.Points))
                    {                        
                        prize.Gained();
                        // Only the background is popped, over 0.5 using PrizePopCurve, and no
                        // completion callback is given.
                        QuareNex.SimpleTransformScaling(prize.BG.gameObject.transform, 0.5f, PrizePopCurve,null);
                    }
                }
            }
        } 
    }

    /// <summary>
    /// Destroys every created widget and empties the list, so nothing built before the disable
    /// survives it.
    /// </summary>
    private void OnDisable()
    {
        if (prizes != null)
        {
            foreach (var prize in prizes)
            {
                Destroy(prize.gameObject);

            }
            prizes.Clear();
        }
    }
    

    public void TryToOpenPrizes()
    {
        CheckPrizes();
    }
}
