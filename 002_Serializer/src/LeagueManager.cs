/*
 * Runs the tournament league screen. It turns season rank points into ranks and stars, settles the
 * last tournament match into rank points, prize points, dialogs and a new opponent, and starts the
 * next round. A round starts through OnClickPlay, called directly or from the TryToStartRound
 * event: it spends tournament energy, presets the pending result and asks the menu to move to the
 * match-up. When the screen comes back, HandleLastMatchResult reads that pending result, holds the
 * counters and saves. Closing the points popup raises PointPopupClosed, whose handler resumes the
 * counters and redraws the opponent preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LeagueManager : MonoBehaviour, ILorvaRelObserver {
    /// <summary>
    /// The league ranks, lowest first. Each rank has StarsPerRank stars, and a star takes
    /// RankPointsPerStar of the season's rank points; Superstar is the top and keeps no limit.
    /// </summary>
    public enum Ranks {
        Bronze,
        Silver,
        Gold,
        Platinum,
        Diamond,
        Star,
        Superstar
    }

    /// <summary>
    /// With 3 stars of 100 points each, one rank spans 300 rank points.
    /// </summary>
    public const int StarsPerRank = 3;
    public const int RankPointsPerStar = 100;

    /// <summary>The league screen's manager, once it has woken.</summary>
    public static LeagueManager Instance { get; private set; }

    [SerializeField]
    private WinStreakUIManager streakUiManager;
    [SerializeField]
    private SkinPreview p1PreviewWindow;
    [SerializeField]
    private SkinPreview p2PreviewWindow;
    /// <summary>
    /// Set when the final round is won; DelayedUIUpdate clears it after the points popup closes.
    /// </summary>
    private bool tournamentWon;
    /// <summary>
    /// Gate for OnClickPlay. It is true while the component is enabled and false once a round has
    /// started, so a second click or event cannot spend energy again.
    /// </summary>
    private bool listenToPlayButton;

    private void Awake() {
        Instance = this;
    }

    /// <summary>
    /// The player's rank this season, as its number (Bronze is 0).
    /// </summary>
    public int GetRank() {
        // Example: 750 season points give rank 2, Gold.
        return (int)RankOf(SingletonBase<TournamentRankManager>.Instance.GetSeasonRankPoints());
    }

    /// <summary>
    /// The ranks, stars and season numbers before and after the last season change. The season
    /// number is the number the season's name ends with (Season2 is 2).
    /// </summary>
    public void GetSeasonEndData(out Ranks oldRank, out Ranks newRank, out int oldSeasonNumber, out int newSeasonNumber, out int oldStars, out int newStars) {
        // A season missing from the dictionary counts as 0 points, which gives Bronze with 0
        // stars.
        Utils.SerializableDictionary<string, int> seasonRank = SingletonBase<GameManager>.Instance.PlayerData.SportsStatistics.seasonRank;
        string oldSeason = TournamentSeasonManager.PreviousSeasonName;
        string newSeason = TournamentSeasonManager.CurrentSeasonName;
        int oldPoints = seasonRank.ContainsKey(oldSeason) ? seasonRank[oldSeason] : 0;
        int newPoints = seasonRank.ContainsKey(newSeason) ? seasonRank[newSeason] : 0;

        oldRank = RankOf(oldPoints);
        newRank = RankOf(newPoints);
        oldStars = StarsOf(oldPoints);
        newStars = StarsOf(newPoints);
        oldSeasonNumber = SeasonNumber(oldSeason);
        newSeasonNumber = SeasonNumber(newSeason);
    }

    /// <summary>
    /// Divides by 300 with integer division, then clamps. 750 gives 2 (Gold), and 2500 gives 8,
    /// clamped to 6 (Superstar). Negative points give 0 or less, and the clamp turns that into
    /// Bronze.
    /// </summary>
    public static Ranks RankOf(int rankPoints) {
        int rank = rankPoints / (RankPointsPerStar * StarsPerRank);
        return (Ranks)Mathf.Clamp(rank, 0, (int)Ranks.Superstar);
    }

    /// <summary>
    /// The stars won within the rank the points reach.
    /// </summary>
    public static int StarsOf(int rankPoints) {
        // Takes the whole stars earned and subtracts the stars used up by lower ranks: 750 gives 7
        // - 2*3 = 1. For Superstar the difference can go above 3, so 2500 gives 25 - 18 = 7,
        // clamped to 3.
        int stars = rankPoints / RankPointsPerStar - (int)RankOf(rankPoints) * StarsPerRank;
        return Mathf.Clamp(stars, 0, StarsPerRank);
    }

    /// <summary>
    /// Walks back from the end of the name over trailing digits. Season12 gives 12, and a name with
    /// no trailing digits gives 0. A digit run too large for an int makes int.Parse throw.
    /// </summary>
    private static int SeasonNumber(string seasonName) {
        int start = seasonName.Length;
        while (start > 0 && char.IsDigit(seasonName[start - 1])) {
            start--;
        }
        return start < seasonName.Length ? int.Parse(seasonName.Substring(start)) : 0;
    }

    /// <summary>
    /// Gives the opponent a name and skin if none is stored, clears the won flag, sets the round
    /// strip and draws both preview windows; it reads PlayerData, so that data must already be
    /// loaded.
    /// </summary>
    public void Initialize() {
        // If this is new or after a reset, populate a random name and store for continuity 
        string storedName = SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentName);
        // A null or empty stored name triggers a new random name and a new random skin, chosen
        // together. The event lets listeners show the new name.
        if (storedName == null || storedName == "") {
            SingletonBase<GameManager>.Instance.SetString(DatabaseVariables.VariableString.OpponentName, SingletonBase<DDDatabase>.Instance.AILeaderboardData.GetRandomAIOpponentName());
            SingletonBase<GameManager>.Instance.SetString(DatabaseVariables.VariableString.OpponentSkin, SingletonBase<SkinManager>.Instance.GetRandomSkin(CarID.formula));
            LorvaRelManager<DDSportsEventManager>.AddGenericEvent("OpponentNameChanged", null);
        }

        tournamentWon = false;

        InitializeUI(
            SingletonBase<GameManager>.Instance.PlayerData.tournamentRound,
            SingletonBase<DDDatabase>.Instance.TournamentData.MaxRounds
        );

        SportsCustomOutfit loadedOutfit = SingletonBase<SkinManager>.Instance.GetCustomOufit(CarID.formula, true);
        // The last argument is the preview slot's world x position; player 1 and player 2 pass
        // different values, so each slot gets its own place.
        p1PreviewWindow.CreateIcon(
            CarID.formula,
            true,
            loadedOutfit.SkinsetGroupToSkinsetID[SkinGroups.Helmet],
            loadedOutfit.SkinsetGroupToSkinsetID[SkinGroups.Car],
            loadedOutfit.SkinsetGroupToSkinsetID[SkinGroups.Effects],
            -200000
        );
        // The opponent's single stored skin id fills the helmet, body and tyre slots alike.
        p2PreviewWindow.CreateIcon(
            CarID.formula,
            false,
            SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
            SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
            SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
            -100000
        );
    }

    /// <summary>
    /// Event subscriptions and the play gate follow the enabled state, so a disabled screen neither
    /// reacts to these events nor starts rounds.
    /// </summary>
    private void OnEnable() {
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.PointPopupClosed);
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.TryToStartRound);
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.SkinCustomizationClosed);
        listenToPlayButton = true;
    }

    private void OnDisable() {
        DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.PointPopupClosed);
        DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.TryToStartRound);
        DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.SkinCustomizationClosed);
        listenToPlayButton = false;
    }

    private void InitializeUI(int currentMatchNumber, int maxMatches) {
        streakUiManager.Initialize(currentMatchNumber, maxMatches);
    }

    /// <summary>
    /// Puts the tournament back at round 0 with no pending result and the last chance unused. It
    /// changes PlayerData only and does not save.
    /// </summary>
    private void ResetStreak() {
        SingletonBase<GameManager>.Instance.PlayerData.pendingTournamentMatchResult = (int)TournamentMatchResult.None;
        SingletonBase<GameManager>.Instance.PlayerData.tournamentRound = 0;
        SingletonBase<GameManager>.Instance.PlayerData.LastChanceUsed = 0;
    }

    /// <summary>
    /// Returns false when no result is pending, after resuming the counters it held. Otherwise it
    /// applies the result, saves and returns true, and the counters stay held until
    /// PointPopupClosed resumes them.
    /// </summary>
    public bool HandleLastMatchResult() {
        // Stores the prize points and round before any change, so the old values stay readable
        // after this method updates them.
        SingletonBase<GameManager>.Instance.SetInt("oldPrizeAmount", SingletonBase<TournamentPrizeManager>.Instance.GetPrizePoints());
        SingletonBase<GameManager>.Instance.SetInt("oldTournamentRound", SingletonBase<GameManager>.Instance.PlayerData.tournamentRound);

        DDSportsEventManager.AddSportsEvent(DDSportsEvents.HoldCounters);

        Serializer.PlayerDataObject playerData = SingletonBase<GameManager>.Instance.PlayerData;
        // StartRound presets this value to P1Won, so whatever value is stored when this method
        // runs is treated as the outcome.
        TournamentMatchResult lastMatchResult = (TournamentMatchResult)SingletonBase<GameManager>.Instance.PlayerData.pendingTournamentMatchResult;
        int currentRound = SingletonBase<GameManager>.Instance.PlayerData.tournamentRound;
        int maxRounds = SingletonBase<DDDatabase>.Instance.TournamentData.MaxRounds;


        Dictionary<string, int> statistics = null;

		switch (lastMatchResult) {
			case TournamentMatchResult.None:
				DDSportsEventManager.AddSportsEvent(DDSportsEvents.ResumeCounters);
				return false;
			case TournamentMatchResult.P1Won:
				SingletonBase<TournamentRankManager>.Instance.UpdateWins(1);

				// The final round is the one at index maxRounds - 1, so with 5 rounds, winning at
				// round 4 clears the tournament. A stored round higher than that also counts as
				// final.
				if (currentRound >= maxRounds - 1) {
                    DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundWon, currentRound);
					SingletonBase<TournamentRankManager>.Instance.UpdateTrophies(1);
					SingletonBase<TournamentRankManager>.Instance.UpdateRankPoints(200);
					SingletonBase<TournamentPrizeManager>.Instance.UpdatePoints(1000);

					SingletonBase<DialogManager>.Instance.GetDialog<TournamentWonDialog>().Show(
						SingletonBase<LocalizationManager>.Instance.GetString("tournament_won_1"),
						SingletonBase<LocalizationManager>.Instance.GetString("tournament_won_2")
					);

					TournamentPointsGainedDialog pointsGainedDialog = SingletonBase<DialogManager>.Instance.GetDialog<TournamentPointsGainedDialog>();

					// The breakdown rows sum to the 1000 prize points, because tournamentCleared
					// works out to 990 - 100 * round. At round 4 the rows are 10, 40, 360 and 590.
					statistics = new Dictionary<string, int>();
					int tournamentCleared = 1000;
					tournamentCleared -= 10;
					tournamentCleared -= currentRound * 10;
					tournamentCleared -= (currentRound * 100) - (currentRound * 10);

					statistics.Add(SingletonBase<LocalizationManager>.Instance.GetString("base_points"), 10);
					statistics.Add(SingletonBase<LocalizationManager>.Instance.GetString("round_bonus"), currentRound * 10);
					statistics.Add(SingletonBase<LocalizationManager>.Instance.GetString("victory_bonus"), ((currentRound * 100) - (currentRound * 10)));
					statistics.Add(SingletonBase<LocalizationManager>.Instance.GetString("tournament_cleared"), tournamentCleared);

					// The last argument is the rank points gained, matching the
					// UpdateRankPoints(200) call above.
					pointsGainedDialog.Show(SingletonBase<LocalizationManager>.Instance.GetString("star_points_gained"), statistics, 200);

                    DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.TournamentWon, SingletonBase<TournamentRankManager>.Instance.GetLifetimeTrophies());
					// The pending result is cleared, and ResetStreak then sets round 0, so the
					// next call finds None.
					playerData.pendingTournamentMatchResult = (int)TournamentMatchResult.None;
					tournamentWon = true;

					ResetStreak();
				}
				else {
					DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundWon, currentRound);
					// A round win gives 20 rank points per round index and 10 + 100 * round prize
					// points. At round 2 that is 40 rank points and 210 prize points, which the
					// rows 10, 20 and 180 add up to.
					SingletonBase<TournamentRankManager>.Instance.UpdateRankPoints(currentRound * 10 * 2);
					SingletonBase<TournamentPrizeManager>.Instance.UpdatePoints(10 + (currentRound * 100));

					TournamentPointsGainedDialog pointsGainedDialog = SingletonBase<DialogManager>.Instance.GetDialog<TournamentPointsGainedDialog>();

					statistics = new Dictionary<string, int>();
					statistics.Add(SingletonBase<LocalizationManager>.Instance.GetString("base_points"), 10);
					statistics.Add(SingletonBase<LocalizationManager>.Instance.GetString("round_bonus"), currentRound * 10);
					statistics.Add(SingletonBase<LocalizationManager>.Instance.GetString("victory_bonus"), ((currentRound * 100) - (currentRound * 10)));

					pointsGainedDialog.Show(SingletonBase<LocalizationManager>.Instance.GetString("star_points_gained"), statistics, currentRound * 10 * 2);

					// RoundStarted carries the round index from before the increment.
					DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundStarted, currentRound);
					currentRound++;

					playerData.pendingTournamentMatchResult = (int)TournamentMatchResult.None;
					// Advancing the stored round makes the next StartRound ask for the next
					// tournament level.
					playerData.tournamentRound++;
				}

				// Then hand over to next opponent
				SingletonBase<GameManager>.Instance.SetString(DatabaseVariables.VariableString.OpponentName, SingletonBase<DDDatabase>.Instance.AILeaderboardData.GetRandomAIOpponentName());
				// Runs after both win branches, so every win, final or not, brings a new random
				// opponent. The new skin appears once PointPopupClosed redraws player 2's preview.
				SingletonBase<GameManager>.Instance.SetString(DatabaseVariables.VariableString.OpponentSkin, SingletonBase<SkinManager>.Instance.GetRandomSkin(CarID.formula));

				break;
			case TournamentMatchResult.P2Won:
				// A loss gives no rank points and 10 + 10 * round prize points, for example 30 at
				// round 2, which the rows 10 and 20 add up to. The streak then resets to round 0.
				DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundLost, currentRound);
				SingletonBase<TournamentRankManager>.Instance.UpdateRankPoints(0);
				SingletonBase<TournamentPrizeManager>.Instance.UpdatePoints(10 + (currentRound * 10));

				TournamentPointsGainedDialog pointsGainedDialog2 = SingletonBase<DialogManager>.Instance.GetDialog<TournamentPointsGainedDialog>();

				statistics = new Dictionary<string, int>();
				statistics.Add(SingletonBase<LocalizationManager>.Instance.GetString("base_points"), 10);
				statistics.Add(SingletonBase<LocalizationManager>.Instance.GetString("round_bonus"), currentRound * 10);

				pointsGainedDialog2.Show(SingletonBase<LocalizationManager>.Instance.GetString("star_points_gained"), statistics, 0);

				ResetStreak();


                // Then hand over to next opponent
                SingletonBase<GameManager>.Instance.SetString(DatabaseVariables.VariableString.OpponentName, SingletonBase<DDDatabase>.Instance.AILeaderboardData.GetRandomAIOpponentName());
                SingletonBase<GameManager>.Instance.SetString(DatabaseVariables.VariableString.OpponentSkin, SingletonBase<SkinManager>.Instance.GetRandomSkin(CarID.formula));
				break;
		}

        // The None case has already returned; the win and loss cases both save here.
        SingletonBase<GameManager>.Instance.SaveGame();
        return true;
    }

    /// <summary>
    /// Clears tournamentWon after the delay. A delay of zero or less clears it during
    /// StartCoroutine itself, without waiting.
    /// </summary>
    private IEnumerator DelayedUIUpdate(float delay) {
        if (delay > 0f) {
            yield return new WaitForSeconds(delay);
        }
        tournamentWon = false;
    }

    public void EventHappened(LorvaRel se) {
        // Sent when the points dialog closes. It resumes the counters that HandleLastMatchResult
        // held and redraws the opponent preview with the skin that method picked.
        if (se.EventName == DDSportsTournamentEvents.PointPopupClosed.ToString()) {
            DDSportsEventManager.AddSportsEvent(DDSportsEvents.ResumeCounters);
            LorvaRelManager<DDSportsEventManager>.AddGenericEvent(DDLeaderboardEvents.LeaderboardUpdated);
            LorvaRelManager<DDSportsEventManager>.AddGenericEvent("OpponentNameChanged", null);

            p2PreviewWindow.CreateIcon(
                CarID.formula,
                false,
                SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
                SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
                SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
                -100000
            );
            StartCoroutine(DelayedUIUpdate(.5f));
        }

        else if (se.EventName == DDSportsTournamentEvents.TryToStartRound.ToString()) {
            // Goes through the same gate and energy checks as the play button.
            OnClickPlay();
        }
        else if (se.EventName == DDSportsTournamentEvents.SkinCustomizationClosed.ToString()) {
            // Redraws player 1's preview from the saved custom outfit.
            SportsCustomOutfit loadedOutfit = SingletonBase<SkinManager>.Instance.GetCustomOufit(CarID.formula, true);
            p1PreviewWindow.CreateIcon(
                CarID.formula,
                true,
                loadedOutfit.SkinsetGroupToSkinsetID[SkinGroups.Helmet],
                loadedOutfit.SkinsetGroupToSkinsetID[SkinGroups.Car],
                loadedOutfit.SkinsetGroupToSkinsetID[SkinGroups.Effects],
                -200000
            );
        }
    }

    public string ObserverId() {
        return "LeagueManager";
    }

    public void OnClickPlay() {
        // Ignored while the component is disabled or once a round start is under way.
        if (!listenToPlayButton) {
            return;
        }
        // Without energy the gate stays open, and the energy purchase dialog opens instead.
        if (SingletonBase<ResourceManager>.Instance.TryToUseTournamentEnergy()) {
            listenToPlayButton = false;

            StartRound();
        }
        else {
            SingletonBase<DialogManager>.Instance.GetDialog<EnergyIAPDialog>().Show("Tournament Menu");
        }
    }

    private void StartRound() {
        // The level lookup uses a 1-based round, so stored round 0 asks for tournament level 1.
        int currentRound = SingletonBase<GameManager>.Instance.PlayerData.tournamentRound + 1;

		MatchSettingsObject matchSettings = new MatchSettingsObject();
		// Both cars use car id 5; player 2 is driven by AI.
		matchSettings.Car1Id = 5;
		matchSettings.Car2Id = 5;
        matchSettings.Car1Player = 1;
        matchSettings.Car2Player = 2;
        matchSettings.Car1AIOn = false;
        matchSettings.Car2AIOn = true;
        matchSettings.LevelData = SingletonBase<MatchSettingsManager>.Instance.GetTournamentLevel(currentRound);
        matchSettings.P1Outfit = SingletonBase<SkinManager>.Instance.GetCustomOufit(CarID.formula, true);
        // Player 2's outfit uses the stored opponent skin id for all three parts.
        matchSettings.P2Outfit = SingletonBase<SkinManager>.Instance.GetCustomOufit(
            CarID.formula,
            SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
            SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin),
            SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin)
        );
        SingletonBase<MatchSettingsManager>.Instance.MatchSettingsObject = matchSettings;

        SingletonBase<GameManager>.Instance.matchSettings.gameMode = Utils.GameMode.Tournament;

        // Tournament matches turn random objects and special balls off (-1) if they are on, and
        // turn continuous matches on if they are off. PlayerPrefs.GetInt returns 0 for a missing
        // key, and all three checks leave 0 as it is.
        if (PlayerPrefs.GetInt("RandomObjectsEnabled") > 0) {
            PlayerPrefs.SetInt("RandomObjectsEnabled", -1);
        }

        if (PlayerPrefs.GetInt("ContinousMatchesEnabled") < 0) {
            PlayerPrefs.SetInt("ContinousMatchesEnabled", 1);
        }

        if (PlayerPrefs.GetInt("SpecialBallsEnabled") > 0) {
            PlayerPrefs.SetInt("SpecialBallsEnabled", -1);
        }

        SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.StartSuperSoccerTournament1P, new Dictionary<string, string>() { { "level", matchSettings.LevelData.Id.ToString() } });

        // Set before the match so that a pending result exists when the league screen next calls
        // HandleLastMatchResult.
        SingletonBase<GameManager>.Instance.PlayerData.pendingTournamentMatchResult = (int)TournamentMatchResult.P1Won;

		// The match begins through the menu transition to the match-up screen rather than through
		// a direct scene load.
		LorvaRelManager<DDSportsEventManager>.AddGenericEvent("MenuTransition", "MatchUp");
    }

    /// <summary>
    /// Writes the settings into GameManager.matchSettings and loads the Game scene directly.
    /// </summary>
    private void StartRoundOld() {
        int currentRound = SingletonBase<GameManager>.Instance.PlayerData.tournamentRound;

        LevelID[] levels = {
            LevelID.soccerfield,
            LevelID.gap,
            LevelID.playfield,
            LevelID.pinball,
            LevelID.bumperfields,
            LevelID.goggles,
            LevelID.tunnel,
            LevelID.infinity,
            LevelID.platform
        };

        SingletonBase<GameManager>.Instance.selectedGameMode = Utils.GameMode.Tournament;

        GameManager.MatchSettings matchSettings = SingletonBase<GameManager>.Instance.matchSettings;

        matchSettings.gameMode = Utils.GameMode.Tournament;
        matchSettings.level = (int)levels[Random.Range(0, levels.Length - 1)];
        matchSettings.p1Car = 5;
        matchSettings.p2Car = 5;
        matchSettings.aiSkinBody = SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin);
        matchSettings.aiSkinTyre = SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin);
        matchSettings.aiSkinHelmet = SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentSkin);

        matchSettings.ballScale = 1f;
        matchSettings.p1AIOn = false;
        matchSettings.p2AIOn = true;

        // Rounds 1 to 5 map to fixed levels, and any other round, including 0, maps to
        // soccerfield. Every case sets the level, so this switch decides the final level.
        switch(currentRound) {
            case 1:
                matchSettings.level = (int)LevelID.rotators1;
                break;
            case 2:
                matchSettings.level = (int)LevelID.rotators2;
                break;
            case 3:
                matchSettings.level = (int)LevelID.pinball;
                break;
            case 4:
                matchSettings.level = (int)LevelID.pinball2;
                break;
            case 5:
                matchSettings.level = (int)LevelID.gapNoCentral;
                break;

            default:
                matchSettings.level = (int)LevelID.soccerfield;
                break;
        }

        if (PlayerPrefs.GetInt("RandomObjectsEnabled") > 0) {
            PlayerPrefs.SetInt("RandomObjectsEnabled", -1);
        }

        if (PlayerPrefs.GetInt("ContinousMatchesEnabled") < 0) {
            PlayerPrefs.SetInt("ContinousMatchesEnabled", 1);
        }

        if (PlayerPrefs.GetInt("SpecialBallsEnabled") > 0) {
            PlayerPrefs.SetInt("SpecialBallsEnabled", -1);
        }

        SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.StartSuperSoccerTournament1P, new Dictionary<string, string>() { { "level", matchSettings.level.ToString() } });

        SingletonBase<GameManager>.Instance.PlayerData.pendingTournamentMatchResult = (int)TournamentMatchResult.P1Won;
        // Loads the scene itself instead of raising the MenuTransition event.
        SingletonBase<SceneController>.Instance.LoadScene("Game");
    }
}
