/*
 * Tournament prize progress bar. The fill scale shows progress from the last tier reached toward
 * the next one, with point counter text and tier numbers beside it. Initialize draws a static
 * state through InitFill and passes points and tiers to PrizeManager. UpdateFill animates from the
 * last amount drawn up to the current prize points: one fill and pulse for each tier crossed, then
 * a partial fill within the final tier. It stores the total under "oldPrizeAmount" so that a later
 * InitFill starts from it. barFilled and maxedOut are static and shared by every instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentPrizeBarUINew : MonoBehaviour, IMenuScreenElementBehaviour, ILorvaRelObserver
{
    #region SERIALIZED VARIABLES
    [SerializeField]
    private Transform               BarFill = null;
    [SerializeField]
    private Text                    PrizePointsText = null;
    [SerializeField]
    private AnimationCurve          SimpleBounce = null;
    [SerializeField]
    private AnimationCurve          BarFilledAnimationCurve = null;
    [SerializeField]
    private Text                    TierCurrentText = null;
    [SerializeField]
    private Text                    TierNextText = null;
    [SerializeField]
    private PrizeUIManagerNew       PrizeManager = null;
    [SerializeField]
    private GameObject              ProgressBar;
    [SerializeField]
    private GameObject              BarFillParticleEffect;
    #endregion

    #region PRIVATE VARIABLES
    /// <summary>
    /// This is -1 until InitFill runs; after that it holds the point total the bar last showed,
    /// which UpdateFill animates from.
    /// </summary>
    private int                     oldPointAmount = -1;
    private bool                    isMaxed = false;
    private bool                    isInit = false;
    private bool                    holdCounters = false;
    private TournamentPrize         currentPrize = null;
    private static bool             barFilled = false;
    /// <summary>
    /// Static: once any instance reaches the maximum, UpdateFill on every instance only counts the
    /// text up and no longer fills the bar.
    /// </summary>
    private static bool             maxedOut = false;
    #endregion

    private void Start()
    {
        BarFillParticleEffect.SetActive(false);

        Initialize();
    }

    public void Initialize()
    {
        InitFill();

        List<TournamentPrizeTier> prizeTiers = SingletonBase<TournamentPrizeManager>.Instance.GetPrizeTiers();

        PrizeManager.InitializeState(SingletonBase<TournamentPrizeManager>.Instance.GetPrizePoints(), prizeTiers);
    }

    #region OLD FILL
    void InitFill()
    {
        isInit = true;

        int points = SingletonBase<TournamentPrizeManager>.Instance.GetPrizePoints();
        int lastPoints = SingletonBase<TournamentPrizeManager>.Instance.GetLastPrizePoints();
        int maxPoints = SingletonBase<TournamentPrizeManager>.Instance.GetMaxPrizePoints();
        int nextPoints = SingletonBase<TournamentPrizeManager>.Instance.GetNextPrizePoints();

        // A positive stored amount replaces the live points, so the bar opens at the value it last
        // showed and UpdateFill can animate the gain. lastPoints and nextPoints are recomputed
        // from it; maxPoints is not.
        if (GameManager.Instance.GetInt("oldPrizeAmount") > 0)
        {
            points = GameManager.Instance.GetInt("oldPrizeAmount");
            lastPoints = SingletonBase<TournamentPrizeManager>.Instance.GetLastPrizePoints(points);
            nextPoints = GetNextSeasonPrizePoints(SingletonBase<TournamentPrizeManager>.Instance.GetPrizeTiers(), points);
        }

        float fill = 0;

        // At or above the maximum the bar is full, the text shows the raw total, and both tier
        // labels are blank.
        if (points >= maxPoints)
        {
            fill = 1;
            PrizePointsText.text = points.ToString();
            TierCurrentText.text = "";
            TierNextText.text = "";
            isMaxed = true;
        }
        else
        {
            // Example: last tier 100, next tier 250, points 160 gives fill 60/150 = 0.4 and text
            // "60/150".
            fill = (points - lastPoints) / (float)(nextPoints - lastPoints);
            PrizePointsText.text = (points - lastPoints).ToString() + "/" + (nextPoints - lastPoints).ToString();
            TierCurrentText.text = SingletonBase<TournamentPrizeManager>.Instance.GetCurrentTierNumber(points).ToString();
            TierNextText.text = SingletonBase<TournamentPrizeManager>.Instance.GetNextTierNumber(points).ToString();
        }

        BarFill.transform.localScale = new Vector3(fill, 1, 1);
        oldPointAmount = points;
    }

    /// <summary>
    /// Walks the tiers in list order and returns the first requirement above the given points, or
    /// the last requirement if none is above. Example with tiers 100, 250, 500: 300 returns 500,
    /// and 600 also returns 500. An empty list returns 0.
    /// </summary>
    int GetNextSeasonPrizePoints(List<TournamentPrizeTier> tiers, int currentpoints)
    {
        int maxpoints = 0;
        foreach(TournamentPrizeTier tier in tiers)
        {
            if(tier.RequiredPoints > currentpoints)
            {
                return tier.RequiredPoints;    
            }

            maxpoints = tier.RequiredPoints;
        }

        return maxpoints;
    }

    /// <summary>
    /// Counts the tiers passed before the first one whose requirement is above the points. Example
    /// with tiers 100, 250, 500: 300 gives 2, and 600 gives 3.
    /// </summary>
    int GetCurrentTier(List<TournamentPrizeTier> tiers, int currentpoints)
    {
        int lastTier = 0;
        foreach (TournamentPrizeTier tier in tiers)
        {
            if (tier.RequiredPoints > currentpoints)
            {
                return lastTier;
            }
            lastTier++;
        }
        return lastTier;
    }

    public IEnumerator UpdateFill(float t)
    {
        // This needs InitFill to have run first, because oldPointAmount is only meaningful after
        // it.
        if (!isInit)
        {
            yield break;
        }

        List<TournamentPrizeTier> tiers = SingletonBase<TournamentPrizeManager>.Instance.GetPrizeTiers();
        int lastSeasonPrize = SingletonBase<TournamentPrizeManager>.Instance.GetLastPrizePoints(oldPointAmount);
        int prizePoints = SingletonBase<TournamentPrizeManager>.Instance.GetPrizePoints();
        int maxSeasonPoints = SingletonBase<TournamentPrizeManager>.Instance.GetMaxPrizePoints();
        int nextSeasonPoints = SingletonBase<TournamentPrizeManager>.Instance.GetNextPrizePoints();

        int gainedPoints = prizePoints - oldPointAmount;

        if (gainedPoints == 0)
        {
            yield break;
        }

        // Once maxed, only the number counts up, and the new total becomes the start point for
        // next time.
        if (maxedOut)
        {
            yield return CounterAnimation(oldPointAmount, prizePoints, .5f, PrizePointsText);
            oldPointAmount = prizePoints;
            yield break;
        }

        // One pass for each tier boundary reached, stopping at the maximum. Example: old 160, new
        // 520, tiers 100, 250, 500. The first pass fills to 250 and leaves 270 gained. The second
        // pass fills to 500 and leaves 20 gained. The loop ends because 500 is the maximum.
        while (gainedPoints + oldPointAmount >= GetNextSeasonPrizePoints(tiers, oldPointAmount) && oldPointAmount < maxSeasonPoints)
        {
            
            int maxPointsToThisTier = GetNextSeasonPrizePoints(tiers, oldPointAmount);
            int currentTier = GetCurrentTier(tiers, oldPointAmount);
            yield return StartCoroutine(FillAnimation(.5f,oldPointAmount - lastSeasonPrize, maxPointsToThisTier - lastSeasonPrize, maxPointsToThisTier - lastSeasonPrize, currentTier, currentTier + 1));

            // Only the points needed to reach this tier are subtracted; the rest carry into the
            // next pass.
            gainedPoints -= maxPointsToThisTier - oldPointAmount;
            oldPointAmount = maxPointsToThisTier;
            lastSeasonPrize = SingletonBase<TournamentPrizeManager>.Instance.GetLastPrizePoints(oldPointAmount);
            // Each crossed tier is reported to PrizeManager before the bar pulses.
            PrizeManager.UpdateState(oldPointAmount);

            yield return StartCoroutine(BarFilledAnimation());
        }
        // Reaching the maximum saves the full total, sets the shared maxedOut flag, and redraws
        // through InitFill, which then takes its full-bar branch.
        if (oldPointAmount >= maxSeasonPoints)
        {
            GameManager.Instance.SetInt("oldPrizeAmount", prizePoints);
            maxedOut = true;
            InitFill();
        }
        else
        {
            int currentTier = GetCurrentTier(tiers, oldPointAmount);
            int maxPointsThisSeason = GetNextSeasonPrizePoints(tiers, oldPointAmount);
            // The points left after the last tier crossed are drawn as a partial fill inside the
            // current tier.
            yield return StartCoroutine(FillAnimation(.5f, oldPointAmount - lastSeasonPrize, oldPointAmount + gainedPoints - lastSeasonPrize, maxPointsThisSeason - lastSeasonPrize, currentTier, currentTier + 1));
        }

        oldPointAmount = prizePoints;
        GameManager.Instance.SetInt("oldPrizeAmount", prizePoints);
    }

    /// <summary>
    /// Each frame, eases from start to end using the SimpleBounce curve at t/timeToFull. The final
    /// assignment writes the exact end value, because t usually passes timeToFull on the last
    /// frame.
    /// </summary>
    IEnumerator CounterAnimation(float start, float end, float timeToFull, Text textToUpdate, string preText = "", string postText = "")
    {
        float delta = end - start;
        float t = 0;

        while(t < timeToFull)
        {
            t += Time.deltaTime;
            float pos = start + (delta * SimpleBounce.Evaluate(t / timeToFull));
            textToUpdate.text = preText + ((int)pos).ToString() + postText;
            yield return null;
        }

        textToUpdate.text = preText + ((int)end).ToString() + postText;
    }

    IEnumerator FillAnimation(float timeToFull, float startCount, float endCount, float maxCount, int tierCurrent, int tierNext)
    {
        // Counts become fractions of maxCount for the x scale. Example: start 60, end 150, max 150
        // gives 0.4 to 1.0.
        float start = startCount / (float)maxCount;
        float end = endCount / (float)maxCount;
        float deltaCount = endCount - startCount;
        float delta = end - start;

        float t = 0;
        float pos = 0;
        float currentCount = 0;

        Vector3 targetSize = Vector3.one;
        barFilled = false;

        RectTransform rt = BarFill.GetComponent<RectTransform>();

        Vector3 particleEffectPos = Vector3.zero;

        while (t < timeToFull)
        {
            BarFillParticleEffect.SetActive(true);

            // Each frame the particle's local x is set to the fill rect's xMax, so it follows the
            // edge of the fill.
            particleEffectPos.x = rt.rect.xMax;
            BarFillParticleEffect.transform.localPosition = particleEffectPos;

            t += Time.deltaTime;
            pos = start + (delta * SimpleBounce.Evaluate(t / timeToFull));
            currentCount = startCount + (deltaCount * SimpleBounce.Evaluate(t / timeToFull));
            PrizePointsText.text = ((int)currentCount).ToString() + "/" + ((int)maxCount).ToString();
            TierCurrentText.text = tierCurrent.ToString();
            TierNextText.text = tierNext.ToString();
            targetSize = BarFill.transform.localScale;
            targetSize.x = pos;
            BarFill.transform.localScale = targetSize;
            yield return null;
        }
        // Snaps to the exact end values, since the last frame evaluates the curve past
        // t/timeToFull = 1.
        targetSize = BarFill.transform.localScale;
        targetSize.x = end;
        BarFill.transform.localScale = targetSize;
        PrizePointsText.text = ((int)endCount).ToString() + "/" + ((int)maxCount).ToString();
        TierCurrentText.text = tierCurrent.ToString();
        TierNextText.text = tierNext.ToString();

        BarFillParticleEffect.SetActive(false);
    }

    /// <summary>
    /// Pulses ProgressBar by adding the curve value to its original scale for half a second, then
    /// restores it. It then waits while any dialog is showing, which also delays the next tier's
    /// fill in UpdateFill.
    /// </summary>
    IEnumerator BarFilledAnimation()
    {
        float t = 0;
        Vector3 originalSize = ProgressBar.transform.localScale;
        float size = 0;

        while (t < 0.5f)
        {
            t += Time.deltaTime;
            size = BarFilledAnimationCurve.Evaluate(t / 0.5f);
            ProgressBar.transform.localScale = originalSize + new Vector3(size, size, 0);
            yield return null;
        }

        ProgressBar.transform.localScale = originalSize;
        barFilled = false;

        while (DialogManager.Instance.IsShowingDialog)
        {
            yield return null;
        }
    }
    #endregion

    #region OLD CLICK
    public void OnClick()
    {
        if (Debug.isDebugBuild)
        {
            // This only affects debug builds: it sets a pending tournament match result of 1 on
            // the player data.
            GameManager.Instance.PlayerData.pendingTournamentMatchResult = 1;
        }
    }
    #endregion

    #region LorvaRelManager

    private void OnEnable()
    {
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.PrizePointsUpdated);
        DDSportsEventManager.AddObserver(this, DDSportsEvents.HoldCounters);
        DDSportsEventManager.AddObserver(this, DDSportsEvents.ResumeCounters);
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.TiersUnopened);
    }

    private void OnDisable()
    {
        DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.PrizePointsUpdated);
        DDSportsEventManager.RemoveObserver(this, DDSportsEvents.HoldCounters);
        DDSportsEventManager.RemoveObserver(this, DDSportsEvents.ResumeCounters);
        DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.TiersUnopened);
    }

    /// <summary>
    /// Only the hold and resume events are handled. PrizePointsUpdated and TiersUnopened are
    /// subscribed in OnEnable but match no branch here.
    /// </summary>
    public void EventHappened(LorvaRel se)
    {
        if (se.EventName == DDSportsEvents.HoldCounters.ToString())
        {
            holdCounters = true;
        }

        if (se.EventName == DDSportsEvents.ResumeCounters.ToString())
        {
            holdCounters = false;
        }
    }

    public string ObserverId()
    {
        return "TournamentPrizeBar";
    }

    #endregion

    #region IMenuScreenElementBehaviour Members

    public void OnShowMenuScreenElement()
    {
    }

    public void OnCloseMenuScreenElement()
    {
    }

    #endregion
}
