/*
 * Shows the player's season rank points, trophies and wins, animating each text from its last
 * shown value to the current value from TournamentRankManager. While enabled it listens to the
 * event manager for updates to those values and for hold and resume signals. While held, updates
 * are skipped, and the resume event itself triggers one refresh that catches up.
 */
using System.Collections;
using UnityEngine;

public class TournamentInfoUI : MonoBehaviour, ILorvaRelObserver
{
    [SerializeField] private UnityEngine.UI.Text PlayerRank;
    [SerializeField] private UnityEngine.UI.Text PlayerWins;
    [SerializeField] private UnityEngine.UI.Text PlayerTrophies;

    [SerializeField] private AnimationCurve SimpleBounce;

    /// <summary>
    /// The last values shown. They start at 0, so the first refresh counts up from 0 and later ones
    /// count from the previous value.
    /// </summary>
    private int oldRank;
    private int oldPlayerWins;
    private int oldPlayerTrophies;

    /// <summary>
    /// Set by HoldCounters and cleared by ResumeCounters.
    /// </summary>
    private bool holdCounters = false;

    private void OnEnable()
    {
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.RankPointsUpdated);
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.TournamentTrophiesUpdated);
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.TournamentRoundWinsUpdated);
        DDSportsEventManager.AddObserver(this, DDSportsEvents.HoldCounters);
        DDSportsEventManager.AddObserver(this, DDSportsEvents.ResumeCounters);

        // Refreshing on enable picks up changes made while disabled, when no events were received.
        UpdateCounts(0.8f);
    }

    private void OnDisable()
    {
        DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.RankPointsUpdated);
        DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.TournamentTrophiesUpdated);
        DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.TournamentRoundWinsUpdated);
        DDSportsEventManager.RemoveObserver(this, DDSportsEvents.HoldCounters);
        DDSportsEventManager.RemoveObserver(this, DDSportsEvents.ResumeCounters);
    }

    /// <summary>
    /// Any event received while not held refreshes all three counters, whichever value changed.
    /// HoldCounters sets the hold before the check, so it causes no refresh; ResumeCounters clears
    /// the hold first, so it does.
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
        if (!holdCounters)
        {
            UpdateCounts(0.8f);
        }
    }

    public string ObserverId()
    {
        return "TournamentInfoUI";
    }

    /// <summary>
    /// Starts three independent coroutines, one per text, then caches the current values as the
    /// next starting points; earlier animations still running are not stopped.
    /// </summary>
    private void UpdateCounts(float time)
    {
        StartCoroutine(CounterAnimation(oldRank, SingletonBase<TournamentRankManager>.Instance.GetSeasonRankPoints(), time, this.PlayerRank));
        oldRank = SingletonBase<TournamentRankManager>.Instance.GetSeasonRankPoints();

        StartCoroutine(CounterAnimation(oldPlayerTrophies, SingletonBase<TournamentRankManager>.Instance.GetSeasonTrophies(), time, this.PlayerTrophies));
        oldPlayerTrophies = SingletonBase<TournamentRankManager>.Instance.GetSeasonTrophies();

        StartCoroutine(CounterAnimation(oldPlayerWins, SingletonBase<TournamentRankManager>.Instance.GetSeasonWins(), time, this.PlayerWins));
        oldPlayerWins = SingletonBase<TournamentRankManager>.Instance.GetSeasonWins();
    }

    /// <summary>
    /// Example: start 10, end 30 and a curve value of 0.5 shows 20. Values are truncated to int,
    /// and preText and postText wrap each number. A curve above 1 shows numbers beyond end for a
    /// while.
    /// </summary>
    private IEnumerator CounterAnimation(float start, float end, float timeToFull, UnityEngine.UI.Text textToUpdate, string preText = "", string postText = "")
    {
        float delta = end - start;
        float t = 0f;

        while (t < timeToFull)
        {
            t += Time.deltaTime;
            var x = start + delta * this.SimpleBounce.Evaluate((t / timeToFull));
            textToUpdate.text = preText + ((int)x).ToString() + postText;

            yield return null;
        }

        // Sets the exact end value, since the loop's last frame can evaluate the curve at a ratio
        // past 1.
        textToUpdate.text = preText + ((int)end).ToString() + postText;
    }

    /// <summary>
    /// Opens the skin customisation dialog for CarID.formula.
    /// </summary>
    public void OnClickSkinSelection()
    {
        CustomizeSkinDialog d = SingletonBase<DialogManager>.Instance.GetDialog<CustomizeSkinDialog>();
        d.Show(CarID.formula, true, null);
    }
}
