/*
 * Opens the tournament menu with a step-by-step reveal after a finished match, or with the
 * ordinary opening otherwise. GetOpenMenuScreenRoutine initialises the league, puts the animated
 * elements in their start state, runs one of the two sequences and may then queue the rating
 * dialog. The match sequence runs win streak, prize bar, match rewards, leaderboard, offer
 * rotator, next-match highlight and buttons. The shared holdOn flag lets MatchRewardsRoutine wait
 * until a PointPopupClosed event clears it.
 */
using UnityEngine;
using System.Collections;
using System;

public class TournamentMenuScreen : MenuScreen, ILorvaRelObserver
{
    [SerializeField]
    private LeagueManager _leagueManager;
    [SerializeField]
    private WinStreakUIManager _streakUiManager;
    [SerializeField]
    private TournamentPrizeBarUINew _prizeBar;
    [SerializeField]
    private LeaderboardController _leaderboardController;
    [SerializeField]
    private OfferRotator _offerRotator;
    [SerializeField]
    private AnimatedElement _playButton;
    [SerializeField]
    private AnimatedElement _backButton;
    [SerializeField]
    private AnimatedElement _car1;
    [SerializeField]
    private AnimatedElement _car2;
    [SerializeField]
    private AnimatedElement _car1Name;
    [SerializeField]
    private AnimatedElement _car2Name;
    [SerializeField]
    private AnimatedElement _vs;

    /// <summary>
    /// Cleared only by PointPopupClosed in EventHappened. MatchRewardsRoutine sets it and waits on
    /// it, and the other steps set it true as they finish.
    /// </summary>
    bool holdOn;

    /// <summary>
    /// Of these three subscriptions, EventHappened acts only on PointPopupClosed.
    /// </summary>
    private void OnEnable()
    {
        DDSportsEventManager.AddObserver(this, DDSportsEvents.HoldCounters);
        DDSportsEventManager.AddObserver(this, DDSportsEvents.ResumeCounters);
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.PointPopupClosed);
    }

    private void OnDisable()
    {
        DDSportsEventManager.RemoveObserver(this, DDSportsEvents.HoldCounters);
        DDSportsEventManager.RemoveObserver(this, DDSportsEvents.ResumeCounters);
        DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.PointPopupClosed);
    }

    public override IEnumerator GetOpenMenuScreenRoutine(Action onOpenMenuStart = null, Action onOpenMenuCompleted = null)
    {
        // Any non-zero pending result counts as a finished match, whoever won.
        var matchFinished = SingletonBase<GameManager>.Instance.PlayerData.pendingTournamentMatchResult != 0;

        _leagueManager.Initialize();

        SetAnimationElementsInAnimationState(0);

        // One frame passes between setting the start states and starting the sequence.
        yield return null;

        if (matchFinished)
        {
            yield return StartCoroutine(MatchFinishRoutine());
        }
        else
        {
            yield return  StartCoroutine(OpenMenuScreenRoutine());
        }
		// Prompts only once: the round must be above 3 and RatingPrompted still 0, and writing 1
		// first blocks a repeat. For example, round 4 with the flag at 0 shows the dialog.
		if (SingletonBase<GameManager>.Instance.PlayerData.tournamentRound > 3 && SingletonBase<GameManager>.Instance.GetInt(DatabaseVariables.VariableInt.RatingPrompted) == 0) 
		{
			SingletonBase<GameManager>.Instance.SetInt(DatabaseVariables.VariableInt.RatingPrompted, 1);
			SingletonBase<DialogManager>.Instance.GetDialog<RatingDialog>().Show();
		}
        yield return null;
    }

	/// <summary>
	/// Each step is awaited before the next, so their order on screen is fixed.
	/// </summary>
	IEnumerator MatchFinishRoutine(Action onOpenMenuStart = null, Action onOpenMenuCompleted = null)
    {
        yield return StartCoroutine(WinStreakRoutine(true)); // widget in
        yield return StartCoroutine(PrizeBarRoutine(true)); // widget in
        yield return StartCoroutine(MatchRewardsRoutine(true)); // update widget

        yield return StartCoroutine(LeaderboardRoutine(true));

        yield return StartCoroutine(OfferRotatorRoutine());

        yield return StartCoroutine(HighlightStreakRoutine());
        

        yield return StartCoroutine(ButtonRoutine());
    }

    IEnumerator WinStreakRoutine(bool matchPlayed)
    {
        // A pending player win shows the round one higher, so round 2 with a win passes 3 to
        // UpdateUI.
        int currentRound = SingletonBase<GameManager>.Instance.PlayerData.tournamentRound;
        if (SingletonBase<GameManager>.Instance.PlayerData.pendingTournamentMatchResult == (int)MatchPlayerType.Player)
        {
            currentRound++;
        }

        // The car and name animations start without being awaited; only the streak widget's
        // opening is awaited.
        StartCoroutine(_car1.GetInAnimation());
        StartCoroutine(_car1Name.GetInAnimation());
        yield return StartCoroutine(OpenMenuElement(_streakUiManager.GetComponent<MenuScreenElement>(), _streakUiManager));

        // The third argument is true when the stored round is at least MaxRounds-1. With MaxRounds
        // 5, rounds 4 and up pass true.
        yield return StartCoroutine(_streakUiManager.UpdateUI(currentRound,
            SingletonBase<DDDatabase>.Instance.TournamentData.MaxRounds,
            SingletonBase<GameManager>.Instance.PlayerData.tournamentRound >= SingletonBase<DDDatabase>.Instance.TournamentData.MaxRounds-1
        ));

        holdOn = true;
    }

    IEnumerator MatchRewardsRoutine(bool matchPlayed)
    {
        // Setting holdOn before HandleLastMatchResult means a PointPopupClosed raised during that
        // call still clears it and ends the wait.
        holdOn = true;
        _leagueManager.HandleLastMatchResult();

        // Polls once per frame, so without the event the sequence never moves on.
        while (holdOn)
        {
            yield return null;
        }
        // Fills the prize bar with a fixed 0.8 after the popup closes.
        yield return StartCoroutine(_prizeBar.UpdateFill(0.8f));

        holdOn = true;
    }

	IEnumerator PrizeBarRoutine(bool matchPlayed)
	{
		yield return StartCoroutine(OpenMenuElement(_prizeBar.GetComponent<MenuScreenElement>(), _prizeBar));

        holdOn = true;
    }



	IEnumerator LeaderboardRoutine(bool matchPlayed)
    {
        yield return StartCoroutine(OpenMenuElement(_leaderboardController.GetComponent<MenuScreenElement>(), _leaderboardController));

        holdOn = true;
    }


    IEnumerator HighlightStreakRoutine()
    {
        StartCoroutine(_car2.GetInAnimation());
        StartCoroutine(_car2Name.GetInAnimation());
        StartCoroutine(_vs.GetInAnimation());
        // All four animations run in parallel, and this step waits one frame rather than for them
        // to end.
        StartCoroutine(_streakUiManager.HighlightNextMatchAnimated(SingletonBase<GameManager>.Instance.PlayerData.tournamentRound));

        yield return null;

        holdOn = true;
    }

	IEnumerator OfferRotatorRoutine()
	{
        yield return StartCoroutine(OpenMenuElement(_offerRotator.GetComponent<MenuScreenElement>(), _offerRotator));

        holdOn = true;
    }

    IEnumerator ButtonRoutine()
    {
        StartCoroutine(_backButton.GetInAnimation());
        // The back button animates alongside, but only the play button's animation is awaited.
        yield return StartCoroutine(_playButton.GetInAnimation());

        holdOn = true;
    }

    public void EventHappened(LorvaRel se)
    {
        if (se.EventName == DDSportsTournamentEvents.PointPopupClosed.ToString())
        {
            holdOn = false;
        }
    }

    public string ObserverId()
    {
        return "TournamentMenuScreen";
    }

    void Update()
    {
    }
}
