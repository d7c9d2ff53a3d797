/*
 * Builds and refreshes the row of prize slots for a tournament. InitializeState clones one slot
 * per tier and marks the first tier above the current points as ongoing. UpdateState later unlocks
 * the slots whose threshold has been reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrizeUIManagerNew : MonoBehaviour
{
	public void InitializeState(int currentPoints, List<TournamentPrizeTier> prizeTiers)
	{
		this.tiers = prizeTiers;
		int tierNumber = 0;
		if (this.tiers != null)
		{
			// oldPoints is set only when tiers exist; UpdateState treats -1 as not initialized and
			// returns.
			this.oldPoints = currentPoints;
			bool ongoingMarked = false;
			foreach (TournamentPrizeTier tournamentPrizeTier in this.tiers)
			{
				bool isOngoing = false;
				tierNumber++;
				// Tiers are read in list order, and the first one needing more than currentPoints
				// is ongoing. With 150 points and tiers at 100, 200 and 300, slot 1 is unlocked,
				// slot 2 ongoing and slot 3 locked.
				if (!ongoingMarked && tournamentPrizeTier.RequiredPoints > currentPoints)
				{
					ongoingMarked = true;
					isOngoing = true;
				}
				// OpenTier is called for every tier here, whether reached or not.
				SingletonBase<TournamentPrizeManager>.Instance.OpenTier(tournamentPrizeTier.RequiredPoints);
				this.CreateSlot(tournamentPrizeTier, tournamentPrizeTier.RequiredPoints <= currentPoints, tierNumber.ToString(), isOngoing);
			}
		}
	}

	/// <summary>
	/// oldPoints is not updated here; it only shows that InitializeState ran with tiers.
	/// </summary>
	public void UpdateState(int currentPoints)
	{
		if (this.oldPoints < 0)
		{
			return;
		}
		bool ongoingMarked = false;
		foreach (PrizeSlot prizeSlot in this.createdSlots)
		{
			if (!prizeSlot.isUnlocked && prizeSlot.tier.RequiredPoints <= currentPoints)
			{
				this.UnlockSlot(prizeSlot);
				SingletonBase<TournamentPrizeManager>.Instance.OpenTier(prizeSlot.tier.RequiredPoints);
			}
			if (!ongoingMarked && prizeSlot.tier.RequiredPoints > currentPoints)
			{
				ongoingMarked = true;
				prizeSlot.SetAsOngoing();
			}
		}
	}

	private void CreateSlot(TournamentPrizeTier tier, bool unlocked, string tierText, bool isOngoing)
	{
		PrizeSlot slot = UnityEngine.Object.Instantiate<GameObject>(this.SlotTemplate.gameObject).GetComponent<PrizeSlot>();
		// SetParent keeps the world position by default, so local scale and position are reset
		// afterwards.
		slot.transform.SetParent(transform);
		slot.transform.localScale = Vector3.one;
		slot.transform.localPosition = Vector3.zero;
		slot.CreateSlot(tier, unlocked, tierText, isOngoing);
		// createdSlots is never cleared, so a second InitializeState call appends another set.
		this.createdSlots.Add(slot);
	}

	private void UnlockSlot(PrizeSlot slot)
	{
		slot.UnlockSlot();
	}

	private List<PrizeSlot> createdSlots = new List<PrizeSlot>();

	private int oldPoints = -1;

	[SerializeField]
	private PrizeSlot SlotTemplate;

	private List<TournamentPrizeTier> tiers;
}
