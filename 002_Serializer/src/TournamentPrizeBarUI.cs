/*
 * Shows the player's tournament prize points as a bar fill and a points counter, and places one
 * clickable marker per prize tier along the bar. Initialize builds the markers and starts the
 * first fill animation; UpdateFill reads points from TournamentPrizeManager and starts a bar-scale
 * coroutine and a counter coroutine, both driven by the SimpleBounce curve. While enabled, the bar
 * listens for events and refreshes on each one unless a HoldCounters event has paused it and no
 * ResumeCounters has followed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentPrizeBarUI : MonoBehaviour, ILorvaRelObserver
{
	[SerializeField] private TournamentPrizeUIManager prizeUIManager;
	[SerializeField] private Transform BarFill;
	[SerializeField] private Text PrizePointsText;
	[SerializeField] public Image PrizeIconImage;
	[SerializeField] private AnimationCurve SimpleBounce;

	[SerializeField] public Image PrizeBarBG;
	[SerializeField] public Image PrizeBarFill;
	[SerializeField] public Image StarIcon;

	/// <summary>
	/// Points shown after the last update; the next counter animation starts from here.
	/// </summary>
	private int oldPointAmount = 0;
	private bool holdCounters = false;
	private TournamentPrize currentPrize;

	public void Initialize()
	{
		// The first fill animates over 0.5 seconds from the bar's current scale.
		UpdateFill(0.5f);
		RectTransform barRT = BarFill.GetComponent<RectTransform>();
		float maxPts = SingletonBase<TournamentPrizeManager>.Instance.GetMaxPrizePoints();
		List<TournamentPrizeTier> tiers = SingletonBase<TournamentPrizeManager>.Instance.GetPrizeTiers();
		if (tiers != null)
		{
			foreach (TournamentPrizeTier tier in tiers)
			{
				// Each marker's offset is the bar width times RequiredPoints/max: width 400, 250
				// of 1000 points gives 100. Clicking it asks the manager to open that tier and
				// rechecks prizes on success.
				prizeUIManager.CreatePrizeTier(tier.Icon, tier.Icon == PrizeIcon.Custom, tier.RequiredPoints, barRT.rect.width * (tier.RequiredPoints/maxPts), () =>
				{
					if (SingletonBase<TournamentPrizeManager>.Instance.OpenTier(tier.RequiredPoints))
					{
						prizeUIManager.CheckPrizes();
					}
					else
					{
						Debug.Log("Not enough points...");
					}
				}, tier.CustomIconName);
			}
		}
		prizeUIManager.CheckPrizes();
	}


	void UpdateFill(float t)
	{
		float pts = SingletonBase<TournamentPrizeManager>.Instance.GetPrizePoints();
		float maxPts = SingletonBase<TournamentPrizeManager>.Instance.GetMaxPrizePoints();
		float nextPrizePts = SingletonBase<TournamentPrizeManager>.Instance.GetNextPrizePoints();

		if (BarFill != null)
		{
			// Above 100%, for example 1200 of 1000, the bar is held at full and the "/max" suffix
			// is left off the counter.
			float currentPct = pts / maxPts;
			if (currentPct <= 1f)
			{
				StartCoroutine(ScaleAnimation(t, BarFill.transform.localScale.x, currentPct));
				StartCoroutine(CounterAnimation(oldPointAmount, pts, t, PrizePointsText, "", "/" + maxPts.ToString()));
			}
			else
			{
				StartCoroutine(ScaleAnimation(t, BarFill.transform.localScale.x, 1));
				StartCoroutine(CounterAnimation(oldPointAmount, pts, t, PrizePointsText));
			}
			// Truncated to int, so fractional points are dropped for the next start value.
			oldPointAmount = (int)pts;
		}

	}

	/// <summary>
	/// Counts from start to end along SimpleBounce, then writes the exact end value; a duration of
	/// 0 skips the loop and writes only the end.
	/// </summary>
	IEnumerator CounterAnimation(float start, float end, float timeToFull, Text textToUpdate, string preText = "", string postText = "")
	{
		float delta = end - start;
		float timer = 0f;
		while (timer < timeToFull)
		{
			timer += Time.deltaTime;
			float x = start + delta * SimpleBounce.Evaluate(timer / timeToFull);
			textToUpdate.text = preText + ((int)x).ToString() + postText;
			yield return null;
		}
		textToUpdate.text = preText + ((int)end).ToString() + postText;
	}

	IEnumerator ScaleAnimation(float timeToFull, float start, float end)
	{
		float delta = end - start;

		float timer = 0;
		float y = 0;
		Vector3 scale = Vector3.one;
		// Each frame rereads the scale so only x is changed and other axes are kept.
		while (timer < timeToFull)
		{
			timer += Time.deltaTime;
			y = start + delta * SimpleBounce.Evaluate(timer / timeToFull);
			scale = BarFill.transform.localScale;
			scale.x = y;
			BarFill.transform.localScale = scale;
			yield return null;
		}

		scale = BarFill.transform.localScale;
		scale.x = end;
		BarFill.transform.localScale = scale;
	}

	public void OnClick()
	{
		// Only in development builds: pauses counters, then adds 1000 points.
		if (Debug.isDebugBuild)
		{
			DDSportsEventManager.AddSportsEvent(DDSportsEvents.HoldCounters);
			SingletonBase<TournamentPrizeManager>.Instance.UpdatePoints(1000);
			TournamentPointsGainedDialog pgDialog =  SingletonBase<DialogManager>.Instance.GetDialog<TournamentPointsGainedDialog>();
		}
	}

	private void OnEnable()
	{
		// Each subscription here is paired with a removal in OnDisable.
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

	public void EventHappened(LorvaRel se)
	{
		// The flags are updated before the refresh check, so HoldCounters itself causes no refresh
		// and ResumeCounters refreshes at once over 0.8 seconds.
		if (se.EventName == DDSportsEvents.HoldCounters.ToString())
		{
			holdCounters = true;
		}

		if (se.EventName == DDSportsEvents.ResumeCounters.ToString())
		{
			holdCounters = false;
		}

		if (!holdCounters)
		{
			UpdateFill(0.8f);
			prizeUIManager.TryToOpenPrizes();
		}
	}

	/// <summary>
	/// Fixed identifier returned to the event manager for this observer.
	/// </summary>
	public string ObserverId()
	{
		return "TournamentPrizeBar";
	}
}
