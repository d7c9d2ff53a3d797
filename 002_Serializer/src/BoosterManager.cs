using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using Utils;
using CalbeDex;

/// <summary>
/// Manages the boosters.
/// Currently there are two boosters:
/// 1: Points
/// 2: Energy, which speeds up your energy filling rate
/// How it works:
/// A BoosterButton sends a BoosterTryToActivate event.
/// If no booster was activated within the cooldown, a rewarded ad is shown and the booster is activated after it was watched.
/// An active booster runs for the configured duration; afterwards the cooldown applies to all boosters.
/// </summary>
public class BoosterManager : SingletonBase<BoosterManager>, ILorvaRelObserver
{

    #region General methods

    /// <summary>
    /// Set once Init has filled the per-booster dictionaries and registered for events; Update and
    /// GetActiveBooster do nothing until then.
    /// </summary>
    private bool init = false;
    public IEnumerator Init()
    {
        // Boosters.None is part of the enum, so it gets a time, statistics and active entry like
        // the others.
        foreach (Boosters b in Enum.GetValues(typeof(Boosters)))
        {
            if (!SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes.ContainsKey(b.ToString()))
            {
                // set all boosters to sometimes decades ago so they can be activated at any time.
                if (b == Boosters.Points)
                {
                    // Points starts at DateTime.MinValue and the rest one year later, so
                    // GetBoosterPriority, which orders by last activation time, always puts Points
                    // ahead on a fresh save.
                    SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes.Add(b.ToString(), DateTime.MinValue);
                }
                else
                {
                    SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes.Add(b.ToString(), DateTime.MinValue.AddYears(1));
                }
            }

            if(!SingletonBase<GameManager>.Instance.PlayerData.SportsStatistics.BoostersGained.ContainsKey(b.ToString()))
            {
                SingletonBase<GameManager>.Instance.PlayerData.SportsStatistics.BoostersGained.Add(b.ToString(), 0);
            }

            if (!SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters.ContainsKey(b.ToString()))
            {
                SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters.Add(b.ToString(), 0);
            }
        }

        // Registration happens only after the dictionaries are filled, so a BoosterTryToActivate
        // event can never look up a missing key.
        DDSportsEventManager.AddObserver(this, DDSportsAdEvents.BoosterTryToActivate);

        yield return null;
        init = true;
    }

    private Boosters lastActiveBooster = Boosters.None;
    private DateTime boosterEnds = DateTime.MinValue;
    private int currentBoosterMaxTime = 0;
    private Boosters LastPossibleBooster = Boosters.None;


    private Boosters currentBooster = Boosters.None;
    private bool showBoosterPopup = true;
    /// <summary>
    /// Runs every frame and turns state changes into events: BoosterEnded once when the active
    /// booster runs out, BoosterAvailable once per stretch of no active booster.
    /// </summary>
    void Update()
    {
        if (init)
        {
            // FindActiveBooster also zeroes expired durations and refreshes boosterEnds,
            // currentBoosterMaxTime and currentBooster as side effects.
            Boosters activeBooster = FindActiveBooster();
            if (activeBooster != Boosters.None)
            {
                lastActiveBooster = activeBooster;
                // Clearing this lets BoosterAvailable fire again after the current booster ends.
                LastPossibleBooster = Boosters.None;
            }

            if (lastActiveBooster != Boosters.None && activeBooster == Boosters.None)
            {
                lastActiveBooster = Boosters.None;
                LastPossibleBooster = Boosters.None;

                DDSportsEventManager.AddSportsEvent(DDSportsAdEvents.BoosterEnded, activeBooster);
            }

            // check if there is a booster possible
            if (activeBooster == Boosters.None)
            {
                Boosters availableBooster = GetNextPossibleBooster();

                // LastPossibleBooster blocks a repeat; BoosterAvailable is sent only on the first
                // frame a booster becomes possible.
                if (availableBooster != Boosters.None && LastPossibleBooster == Boosters.None)
                {
                    LastPossibleBooster = availableBooster;
                    DDSportsEventManager.AddSportsEvent(DDSportsAdEvents.BoosterAvailable, availableBooster);
                }
            }
        }
    }
    // if the Boosterbutton got clicked
    // do not set the variables here, wait for the Ad to be finished watching (for mobile)
    public void EventHappened(LorvaRel se)
    {
        // Only BoosterTryToActivate is registered in Init, so this is the only event name handled.
        if (se.EventName == DDSportsAdEvents.BoosterTryToActivate.ToString())
        {
            // EventObject must be a boxed Boosters value, as BoosterUI.OnClick sends it; any other
            // type throws here.
            Boosters booster = (Boosters)se.EventObject;

            if (CanActivateBooster(booster))
            {
                // Activation happens only in the reward callback, so the booster is granted just
                // when the ad completes.
                SingletonBase<AdsHelper>.Instance.ShowRewardedAd(booster.ToString(), AdRewardType.Booster, booster.ToString(), 0,
                delegate() {
                    ActivateBoosterNow(booster);
                }, null, string.Empty, null);
            }
            else
            {
                Debug.Log("Can't Activate: " + booster.ToString());
            }
        }
    }

    private void ActivateBoosterNow(Boosters booster)
    {
        // The start time doubles as the cooldown reference; CanActivateBooster measures the
        // cooldown from the newest entry in BoosterTimes.
        SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes[booster.ToString()] = SingletonBase<GameManager>.Instance.GetServerTime();

        // set the remaining time
        SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters[booster.ToString()] = SingletonBase<DDDatabase>.Instance.AdData.BoosterDuration;

        // when does the booster end?
        boosterEnds = SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes[booster.ToString()];
        // BoosterDuration is in minutes; for example a start of 12:00 and a duration of 30 gives
        // an end of 12:30.
        boosterEnds = boosterEnds.AddMinutes(SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters[booster.ToString()]);

        // get the displayed time for the Booster-Ui-object
        currentBoosterMaxTime = SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters[booster.ToString()] * 60;

        // BoosterActivated is sent before the energy change and the save, so its listeners see the
        // old lastEnergyGiven.
        DDSportsEventManager.AddSportsEvent(DDSportsAdEvents.BoosterActivated, booster);
        ActivateBooster(booster);
        SingletonBase<GameManager>.Instance.PlayerData.SportsStatistics.BoostersGained[booster.ToString()]++;
        SingletonBase<GameManager>.Instance.SaveGame();
    }

    private void ActivateBooster(Boosters booster)
    {
        if (booster == Boosters.Energy)
        {
            //last energy given needs to be shortened based on how long between now and last given energy. aka shorten by half
            int timeElapsed = (int)(SingletonBase<GameManager>.instance.GetServerTime() - SingletonBase<GameManager>.instance.PlayerData.lastEnergyGiven).TotalSeconds;
            // Moves lastEnergyGiven halfway towards now; for example 600 s elapsed moves it
            // forward 300 s. The integer division drops an odd second.
            SingletonBase<GameManager>.instance.PlayerData.lastEnergyGiven = SingletonBase<GameManager>.instance.PlayerData.lastEnergyGiven.AddSeconds(timeElapsed / 2);
        }
    }

    private bool CanActivateBooster(Boosters booster)
    {
        // Activation needs server time, so nothing can be activated while offline.
        if (!SingletonBase<TimeManager>.Instance.IsOnline)
        {
            return false;
        }

        // get the last time a booster was active
        DateTime lastBoosterTime = DateTime.MinValue;

        // Takes the newest time over all boosters, so the cooldown is shared and activating one
        // blocks every booster.
        foreach (string b in SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes.Keys)
        {
            if (SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes[b] > lastBoosterTime)
            {
                lastBoosterTime = SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes[b];
            }
        }

        // has the cooldown passed since the last booster
        if ((SingletonBase<TimeManager>.Instance.GetServerTime() - lastBoosterTime).TotalMinutes < SingletonBase<DDDatabase>.Instance.AdData.BoosterCooldown)
        {
            return false;
        }

        return true;
    }

    #endregion


    #region Event methods

    public string ObserverId()
    {
        return "AdManager";
    }

    #endregion

    #region GameManager methods

    /// <summary>
    /// Gets the number of seconds until active booster is over
    /// </summary>
    /// <returns></returns>
    public int SecondsToActiveBoosterEnd()
    {
        Boosters activeBooster = GetActiveBooster(); // will always be the same booster for now

        if (activeBooster != Boosters.None)
        {
            return SecondsToBoosterEnd(activeBooster);
        }
        else
        {
            return -1;
        }
    }

    // returns the seconds until the booster ends
    private int SecondsToBoosterEnd(Boosters booster)
    {
        // Uses boosterEnds from the last activation or Update scan, not the booster passed in; it
        // returns -1 until Update has seen an active booster.
        if (lastActiveBooster != Boosters.None)
        {
            DateTime now = SingletonBase<TimeManager>.Instance.GetServerTime();

            // Can be negative or 0 in the frame between expiry and Update clearing the booster.
            return (int)(boosterEnds - now).TotalSeconds;
        }
        else
        {
            return -1;
        }

    }

    public bool IsBoosterActive(Boosters booster)
    {
        return GetActiveBooster() == booster;
    }

    // does return the active booster, but there should only be one active at the same time.
    public Boosters GetActiveBooster()
    {
        // Returns the value cached by Update, so it can lag real expiry by up to one frame.
        if (!init)
        {
            return Boosters.None;
        }
        return currentBooster;
    }
    private Boosters FindActiveBooster()
    {
        if(SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters == null)
        {
            return Boosters.None;
        }

        List<string> keys = new List<string>(SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters.Keys);
        // iterate over all boosters
        foreach (string key in keys)
        {
            if (SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters[key] > 0)
            {
                // Keys must be Boosters enum names; Enum.Parse throws on any other key in the
                // saved data.
                Boosters b = (Boosters)Enum.Parse(typeof(Boosters), key);

                DateTime serverTime = SingletonBase<GameManager>.Instance.GetServerTime();
                DateTime activeTime = SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes[b.ToString()];

                // have we reached the end of the booster time (max duration reached)
                if ((serverTime - activeTime).TotalMinutes < SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters[b.ToString()])
                {
                    // when does the booster end?
                    boosterEnds = SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes[b.ToString()];
                    boosterEnds = boosterEnds.AddMinutes(SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters[b.ToString()]);

                    // get the displayed time for the Booster-Ui-object
                    currentBoosterMaxTime = SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters[b.ToString()] * 60;
                    currentBooster = b;
                    // Returns the first unexpired booster in key order, so only one booster is
                    // reported even if several are running.
                    return b;
                }
                else // end booster
                {
                    // Resetting to 0 makes the expiry stick, so a later clock change cannot bring
                    // the booster back.
                    SingletonBase<GameManager>.Instance.PlayerData.ActiveBoosters[b.ToString()] = 0;
                }
            }
        }
        // there is no active booster
        currentBooster = Boosters.None;
        return Boosters.None;
    }
    public Boosters GetNextPossibleBooster()
    {
        if (!SingletonBase<TimeManager>.Instance.IsOnline)
        {
            return Boosters.None;
        }
        // Boosters are offered only after at least one lifetime tournament win.
        if (SingletonBase<TournamentRankManager>.Instance.GetLifetimeWins() < 1)
        {
            return Boosters.None;
        }

        // Only the booster with the earliest last activation is considered, so boosters are
        // offered in turn.
        Boosters bo = GetBoosterPriority().DequeueValue();

        if (CanActivateBooster(bo))
        {
            return bo;
        }

        return Boosters.None;
    }
    // queues the boosters by their last activation time
    private PriorityQueue<DateTime, Boosters> GetBoosterPriority()
    {
        PriorityQueue<DateTime, Boosters> queue = new PriorityQueue<DateTime, Boosters>();
        foreach (Boosters b in Enum.GetValues(typeof(Boosters)))
        {
            if (b != Boosters.None)
            {
                // Every non-None booster must have a BoosterTimes entry, as Init guarantees;
                // without it the indexer throws.
                queue.Add(new KeyValuePair<DateTime, Boosters>(SingletonBase<GameManager>.Instance.PlayerData.BoosterTimes[b.ToString()], b));
            }
        }
        return queue;
    }

    // gets the maximum time as a pie for the booster UI button (total time)
    public int GetActiveBoosterMaxTimeInSeconds()
    {
        return currentBoosterMaxTime;
    }

    #endregion
    #region BoosterPopup

    /// <summary>
    /// Also suppressed while any booster is active or when it was turned off through
    /// ShowBoosterPopups.
    /// </summary>
    public bool ShouldShowBoosterPopup(Boosters booster)
    {
        if (!showBoosterPopup)
        {
            return false;
        }
        if (GetActiveBooster() != Boosters.None)
        {
            return false;
        }

        if (booster == Boosters.None)
        {
            return false;
        }

        return true;
    }

    public void ShowBoosterPopup(Boosters booster)
    {
        switch (booster)
        {
            case Boosters.Energy:
                BoosterEnergyDialog energyDialog = SingletonBase<DialogManager>.Instance.GetDialog<BoosterEnergyDialog>();
                // The dialogs receive the configured duration in minutes, not the remaining time.
                energyDialog.Show(SingletonBase<DDDatabase>.Instance.AdData.BoosterDuration);
                break;
            case Boosters.Points:
                BoosterPointsDialog pointsDialog = SingletonBase<DialogManager>.Instance.GetDialog<BoosterPointsDialog>();
                pointsDialog.Show(SingletonBase<DDDatabase>.Instance.AdData.BoosterDuration);
                break;
        }

    }
    public void ShowBoosterPopups(bool yesNo)
    {
        showBoosterPopup = yesNo;
    }

    #endregion
}
