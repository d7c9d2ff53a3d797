/*
 * Manages per-season prize tiers. Prize points stored in player data unlock tiers from the
 * configured SeasonPrizes list, the player opens reached tiers to receive their content, and
 * prizes left over in ended seasons are handed out automatically. Init and the SeasonUpdated event
 * ensure a rank entry exists, settle earlier seasons in CheckOldPrizes and then rescan the current
 * season; PrizePointsUpdated, which UpdatePoints raises, triggers only the rescan. Opened tiers
 * are kept in tiersOpened, keyed by required points, and that dictionary is emptied when a new
 * season's point entry is first created.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using NewIAPSetup;
using UnityEngine;
using Utils;

public class TournamentPrizeManager : SingletonBase<TournamentPrizeManager>, ILorvaRelObserver
{
    /// <summary>
    /// One entry per season, matched by Id against the current season name; tier lists are read in
    /// their stored order.
    /// </summary>
    [SerializeField]
    private List<SeasonTournamentPrizes> SeasonPrizes;

    /// <summary>
    /// Opened means the tier is recorded in tiersOpened. Pending means the current points reach it
    /// but it is not yet opened. Unattained means it is above the current points.
    /// </summary>
    public enum TierState
    {
        Opened,
        Pending,
        Unattained
    }

    public void EventHappened(LorvaRel se)
    {
        if (se.EventName == DDSportsTournamentEvents.PrizePointsUpdated.ToString())
        {
            UpdateCurrentSeasonPrizes();
        } else if (se.EventName == DDSportsTournamentEvents.SeasonUpdated.ToString())
        {
            if (!GameManager.instance.PlayerData.SportsStatistics.seasonRank.ContainsKey(TournamentSeasonManager.CurrentSeasonName))
            {
                GameManager.instance.PlayerData.SportsStatistics.seasonRank.Add(TournamentSeasonManager.CurrentSeasonName, 0);
                GameManager.instance.SaveGame();
            }
            
            // CheckOldPrizes runs first because it creates the current season's point entry, which
            // UpdateCurrentSeasonPrizes reads by indexer.
            CheckOldPrizes();
            UpdateCurrentSeasonPrizes();
        }
    }

    public string ObserverId()
    {
        return "TournamentPrizeManager";
    }

    public IEnumerator Init()
    {
        if (!GameManager.instance.PlayerData.SportsStatistics.seasonRank.ContainsKey(TournamentSeasonManager.CurrentSeasonName))
        {
            GameManager.instance.PlayerData.SportsStatistics.seasonRank.Add(TournamentSeasonManager.CurrentSeasonName, 0);
            GameManager.instance.SaveGame();
        }
        CheckOldPrizes();
        UpdateCurrentSeasonPrizes();
        
        // Registered after the initial scan, so the first pass does not depend on an event
        // arriving.
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.PrizePointsUpdated);
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.SeasonUpdated);
        
        yield return null;
    }

    private void CheckOldPrizes()
    {
        if (!(SeasonPrizes is null))
        {
            foreach (SeasonTournamentPrizes seasonPrizeData in SeasonPrizes)
            {
                int currentPoints = -1;

                int totalCoins = 0;

                if (seasonPrizeData.Id == TournamentSeasonManager.CurrentSeasonName)
                {
                    if (!GameManager.instance.PlayerData.seasonPrizePoints.ContainsKey(seasonPrizeData.Id))
                    {
                        // The first time the current season is seen, opened tiers are cleared and
                        // points start at zero. Later calls skip this because the point entry
                        // already exists.
                        GameManager.instance.PlayerData.tiersOpened = new SerializableDictionary<int, string>();
                        GameManager.instance.PlayerData.seasonPrizePoints.Add(seasonPrizeData.Id, 0);
                    }
                    continue;
                }

                // For earlier seasons with recorded points, each prize of every reached tier is
                // granted once, tracked by prize Id in prizesGiven. For example, 250 points with
                // tiers at 100, 200 and 300 settles the first two tiers.
                if (GameManager.instance.PlayerData.seasonPrizePoints.ContainsKey(seasonPrizeData.Id))
                {
                    currentPoints = GameManager.instance.PlayerData.seasonPrizePoints[seasonPrizeData.Id];
                    foreach (TournamentPrizeTier tier in seasonPrizeData.Tiers)
                    {
                        if (currentPoints >= tier.RequiredPoints)
                        {
                            foreach (TournamentPrize prize in tier.Prizes)
                            {
                                if (!GameManager.instance.PlayerData.prizesGiven.ContainsKey(prize.Id))
                                {
                                    // Non-refundable prizes are still marked as given below, just
                                    // without any content.
                                    if (prize.Refundable)
                                    {
                                        foreach (IAPContent content in prize.ContentPackage)
                                        {
                                            totalCoins += IAPManager.Instance.GiveContent(content, true, false);
                                        }
                                    }
                                    GameManager.instance.PlayerData.prizesGiven.Add(prize.Id, GameManager.instance.GetServerTime().ToString());
                                }
                            }
                        }
                    }
                }
                // Coins from one season's prizes are summed and granted in a single call per
                // season.
                if (totalCoins > 0)
                {
                    IAPManager.Instance.GiveCoins(totalCoins);
                }
            }
        }
        // Saves even when SeasonPrizes is null or nothing changed.
        GameManager.instance.SaveGame();
    }

    private void UpdateCurrentSeasonPrizes()
    {
        bool tierUnRead = false;
        foreach (SeasonTournamentPrizes seasonPrizeData in SeasonPrizes)
        {
            if (seasonPrizeData.Id == TournamentSeasonManager.CurrentSeasonName)
            {
                float currentPoints = GameManager.instance.PlayerData.seasonPrizePoints[TournamentSeasonManager.CurrentSeasonName];
                foreach (TournamentPrizeTier tier in seasonPrizeData.Tiers)
                {
                    if (tier.RequiredPoints <= currentPoints)
                    {
                        // A reached tier that is not in tiersOpened marks the season as having
                        // unopened tiers; a single TiersUnopened event is raised after the scan.
                        if (!GameManager.instance.PlayerData.tiersOpened.ContainsKey(tier.RequiredPoints))
                        {
                            tierUnRead = true;
                        }
                        else
                        {
                            // For opened tiers, content is granted again when any listed skin,
                            // joined with the Helmet group, is missing from UnlockedParts. The
                            // flag is reset after each content item.
                            bool unlocked = false;
                            foreach (TournamentPrize prize in tier.Prizes)
                            {
                                foreach (IAPContent content in prize.ContentPackage)
                                {
                                    if (!(content.SkinIDs is null) && content.SkinIDs.Count > 0)
                                    {
                                        foreach (string skin in content.SkinIDs)
                                        {
                                            if (!GameManager.Instance.PlayerData.UnlockedParts.Contains(skin + SkinGroups.Helmet))
                                            {
                                                unlocked = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (unlocked)
                                    {
                                        IAPManager.Instance.GiveContent(content, true, true);
                                        unlocked = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        if (tierUnRead)
        {
            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.TiersUnopened, null);
        }
    }

    private void GiveTier(int points)
    {
        int totalCoins = 0;
        foreach (SeasonTournamentPrizes seasonPrizeData in SeasonPrizes)
        {
            if (seasonPrizeData.Id == TournamentSeasonManager.CurrentSeasonName)
            {
                foreach (TournamentPrizeTier tier in seasonPrizeData.Tiers)
                {
                    // Matches only the tier whose requirement equals points exactly and that is
                    // not yet opened. The opened entry is added first, so a second call with the
                    // same points grants nothing.
                    if (tier.RequiredPoints == points && !GameManager.instance.PlayerData.tiersOpened.ContainsKey(tier.RequiredPoints))
                    {
                        GameManager.instance.PlayerData.tiersOpened.Add(points,
                            GameManager.Instance.GetServerTime().ToString());
                        AnalyticsManager.Instance.LogEventTournamentPrize(AnalyticsManager.TournamentPrizeAnalytics.PrizeClaimed, TournamentSeasonManager.CurrentSeasonName, tier.RequiredPoints.ToString(), TournamentSeasonManager.IsNewPlayer());
                        foreach (TournamentPrize prize in tier.Prizes)
                        {
                            foreach (IAPContent content in prize.ContentPackage)
                            {
                                // Coins returned by the content grants are totalled and given once
                                // after all of the tier's prizes.
                                totalCoins += IAPManager.Instance.GiveContent(content, true, true);
                            }
                        }

                        if (totalCoins > 0)
                        {
                            IAPManager.Instance.GiveCoins(totalCoins);
                        }
                    }
                }
            }
        }
    }

    public TierState GetTierState(int points)
    {
        // Example: with 150 points, an opened tier at 100 is Opened, an unopened tier at 100 is
        // Pending, and a tier at 200 is Unattained.
        if (GameManager.Instance.PlayerData.tiersOpened.ContainsKey(points))
        {
            return TierState.Opened;
        }
        else if (points <= GameManager.instance.PlayerData.seasonPrizePoints[TournamentSeasonManager.CurrentSeasonName])
        {
            return TierState.Pending;
        }
        
        return TierState.Unattained;
    }

    public int GetPrizePoints()
    {
        // Creates a zero entry for the current season when it is missing; this entry is not saved
        // here.
        if (!GameManager.instance.PlayerData.seasonPrizePoints.ContainsKey(TournamentSeasonManager.CurrentSeasonName))
        {
            GameManager.instance.PlayerData.seasonPrizePoints.Add(TournamentSeasonManager.CurrentSeasonName, 0);
        }

        return GameManager.instance.PlayerData.seasonPrizePoints[TournamentSeasonManager.CurrentSeasonName];
    }

    public int GetMaxPrizePoints()
    {
        foreach (SeasonTournamentPrizes seasonPrizeData in SeasonPrizes)
        {
            if (seasonPrizeData.Id == TournamentSeasonManager.CurrentSeasonName)
            {
                return seasonPrizeData.MaxmimumPrizePoints;
            }
        }

        // -1 signals that the current season has no configured prizes.
        return -1;
    }

    public int GetNextPrizePoints()
    {
        float currentPoints = GameManager.Instance.PlayerData.seasonPrizePoints[TournamentSeasonManager.CurrentSeasonName];
        foreach (SeasonTournamentPrizes seasonPrizeData in SeasonPrizes)
        {
            if (seasonPrizeData.Id == TournamentSeasonManager.CurrentSeasonName)
            {
                foreach (TournamentPrizeTier tier in seasonPrizeData.Tiers)
                {
                    // Returns the first tier in list order above the current points. With tiers
                    // 100, 200 and 300 and 150 points, this gives 200; once all tiers are passed,
                    // it gives the season maximum.
                    if (tier.RequiredPoints > currentPoints)
                    {
                        return tier.RequiredPoints;
                    }
                }

                return seasonPrizeData.MaxmimumPrizePoints;
            }
        }

        return -1;
    }

    /// <summary>
    /// The highest tier threshold the points have reached (the base of the prize bar), or 0 when
    /// no tier is reached. Without an argument, the current season's points.
    /// </summary>
    public int GetLastPrizePoints()
    {
        return GetLastPrizePoints(GetPrizePoints());
    }

    public int GetLastPrizePoints(int points)
    {
        int lastPoints = 0;
        List<TournamentPrizeTier> tiers = GetPrizeTiers();
        if (tiers != null)
        {
            foreach (TournamentPrizeTier tier in tiers)
            {
                // Takes the largest reached requirement regardless of list order: tiers 100, 200
                // and 300 with 250 points give 200.
                if (tier.RequiredPoints <= points && tier.RequiredPoints > lastPoints)
                {
                    lastPoints = tier.RequiredPoints;
                }
            }
        }

        return lastPoints;
    }

    /// <summary>
    /// How many of the current season's tiers the points have reached.
    /// </summary>
    public int GetCurrentTierNumber(int points)
    {
        int reached = 0;
        List<TournamentPrizeTier> tiers = GetPrizeTiers();
        if (tiers != null)
        {
            foreach (TournamentPrizeTier tier in tiers)
            {
                // With tiers 100, 200 and 300 and 250 points the count is 2; a season without
                // tiers gives 0.
                if (tier.RequiredPoints <= points)
                {
                    reached++;
                }
            }
        }

        return reached;
    }

    /// <summary>
    /// The number of the tier the points are heading for.
    /// </summary>
    public int GetNextTierNumber(int points)
    {
        // The result is not capped: with all three tiers reached this gives 4.
        return GetCurrentTierNumber(points) + 1;
    }

    public List<TournamentPrizeTier> GetPrizeTiers()
    {
        foreach (SeasonTournamentPrizes seasonPrizeData in SeasonPrizes)
        {
            if (seasonPrizeData.Id == TournamentSeasonManager.CurrentSeasonName)
            {
                return seasonPrizeData.Tiers;
            }
        }

        // Null when the current season has no entry; the tier-number methods treat that as having
        // no tiers.
        return null;
    }

    public bool OpenTier(int points)
    {
        // Returns true whenever the points are enough, even if GiveTier finds no unopened tier
        // with exactly these points.
        if (GetPrizePoints() >= points)
        {
            GiveTier(points);
            return true;
        }

        return false;
    }

    public void UpdatePoints(int points)
    {
        // Adds a delta to the current season's points without saving. The PrizePointsUpdated event
        // carries the delta and, through EventHappened, triggers a rescan of the current season.
        GameManager.instance.PlayerData.seasonPrizePoints[TournamentSeasonManager.CurrentSeasonName] += points;
        int diff = GetMaxPrizePoints() - GameManager.instance.PlayerData.seasonPrizePoints[TournamentSeasonManager.CurrentSeasonName];
        
        DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.PrizePointsUpdated, points);
    }
}
