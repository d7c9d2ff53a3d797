/*
 * Runs a tournament match from the shared match settings. Init loads both outfitted cars, their
 * controllers, the chosen level and its background, then hands the start to StartMatchRoutine.
 * That routine raises MatchStart, moves the state through Start to OnGoing, fades in, waits for
 * the first ball and starts the AI. When the inherited goal check calls EndMatch, the result is
 * saved to the player data and a victory or defeat screen is loaded additively. Exiting goes
 * through a forfeit dialog instead of leaving at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TournamentGameScene : MatchScene
{
	public override string ObserverId()
	{
		return "TournamentGameScene";
	}

	protected override void Init()
	{
		// Every match input comes from MatchSettingsObject. Car 1 is tested as a raw int against 0
		// and car 2 as a CarID against invalid.
		MatchSettingsObject matchSettingsObject = SingletonBase<MatchSettingsManager>.Instance.MatchSettingsObject;
		int car1Id = matchSettingsObject.Car1Id;
		CarID car2Id = (CarID)matchSettingsObject.Car2Id;
		SportsCustomOutfit p1Outfit = matchSettingsObject.P1Outfit;
		SportsCustomOutfit p2Outfit = matchSettingsObject.P2Outfit;
		BasicScene.loadedCars = new List<Car>();
		if (car1Id != 0)
		{
			// This LoadCar overload takes the outfit rather than a car id, with player and AI
			// values from the settings.
			BasicScene.loadedCars.Add(this._carLoader.LoadCar(p1Outfit, matchSettingsObject.Car1Player, matchSettingsObject.Car1AIOn));
		}
		// Must follow each Add, since it initializes the last car in loadedCars.
		this.InitializeLatestCar();
		if (car2Id != CarID.invalid)
		{
			BasicScene.loadedCars.Add(this._carLoader.LoadCar(p2Outfit, matchSettingsObject.Car2Player, matchSettingsObject.Car2AIOn));
		}
		this.InitializeLatestCar();
		for (int i = 0; i < BasicScene.loadedCars.Count; i++)
		{
			Camera.main.GetComponent<ProCamera2D>().AddCameraTarget(BasicScene.loadedCars[i].transform, 1f, 1f, 0f, default(Vector2));
		}
		for (int j = 0; j < BasicScene.loadedCars.Count; j++)
		{
			if (BasicScene.loadedCars[j].IsPlayer)
			{
				if (BasicScene.loadedCars[j].Player == PlayerType.Player1)
				{
					this._player1Controller.CarToControl = BasicScene.loadedCars[j];
					this._player1Controller.Player = PlayerType.Player1;
				}
				else if (BasicScene.loadedCars[j].Player == PlayerType.Player2)
				{
					this._player2Controller.CarToControl = BasicScene.loadedCars[j];
					this._player2Controller.Player = PlayerType.Player2;
				}
			}
			else
			{
				this._aiControllers.Add(new SuperSoccerAIController());
				SuperSoccerAIController superSoccerAIController = this._aiControllers[this._aiControllers.Count - 1];
				superSoccerAIController.Player = BasicScene.loadedCars[j].Player;
				superSoccerAIController.CarToControl = BasicScene.loadedCars[j];
				superSoccerAIController.AIControlsOn = false;
			}
		}
		BasicScene.loadedLevels = new List<Level>();
		BasicScene.loadedLevels.Add(this._levelLoader.LoadLevel(matchSettingsObject.LevelData.Id));
		// The background prefab is found under Scene/ by the level's BackgroundName.
		UnityEngine.Object.Instantiate(Resources.Load("Scene/" + matchSettingsObject.LevelData.BackgroundName), Vector3.zero, Quaternion.identity);
		BasicScene.activeP1Goals.Add(BasicScene.loadedLevels[0].P1Goal);
		BasicScene.activeP2Goals.Add(BasicScene.loadedLevels[0].P2Goal);
		// No _matchRecord is created, so Update adds no match time and the MatchRecord getter
		// builds one lazily from the score.
		base.StartCoroutine(this.StartMatchRoutine());
	}

	/// <summary>
	/// Called by CheckMatchConditions, which has already set _matchState to End; setting it again
	/// through CurrentMatchState raises OnMatchStateChange. The pending result is 1 when P1 won and
	/// 2 otherwise, so a 3-1 score stores 1 and loads the victory screen.
	/// </summary>
	protected override void EndMatch()
	{
		this.StopAI();
		base.CurrentMatchState = MatchScene.MatchState.End;
		LorvaRelManager<DDSportsEventManager>.AddGenericEvent("MatchEnd", null);
		SingletonBase<GameManager>.Instance.PlayerData.pendingTournamentMatchResult = ((this._goalsP1 <= this._goalsP2) ? 2 : 1);
		SingletonBase<GameManager>.Instance.SaveGame();
		base.StartCoroutine(this.LoadEndScreens((this._goalsP1 <= this._goalsP2) ? PlayerType.Player2 : PlayerType.Player1));
	}

	/// <summary>
	/// Loads the end screen additively, on top of the match scene, and yields each frame until
	/// loading finishes.
	/// </summary>
	private IEnumerator LoadEndScreens(PlayerType winningPlayer)
	{
		if (winningPlayer == PlayerType.Player1)
		{
			AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MatchEndScreenVictory", LoadSceneMode.Additive);
			SingletonBase<AudioManager>.Instance.FXPlayOneShot("Crowd_Victory", false);
			SingletonBase<AudioManager>.Instance.FXPlayOneShot("Menu_Chopper_out", false);
			while (!asyncLoad.isDone)
			{
				yield return null;
			}
		}
		else
		{
			AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("MatchEndScreenDefeat", LoadSceneMode.Additive);
			SingletonBase<AudioManager>.Instance.FXPlayOneShot("Crowd_Miss_01", false);
			SingletonBase<AudioManager>.Instance.FXPlayOneShot("Menu_Chopper_out", false);
			while (!asyncLoad.isDone)
			{
				yield return null;
			}
		}
		yield break;
	}

	private IEnumerator StartMatchRoutine()
	{
		// Waiting one frame lets the rest of this frame run before MatchStart and the state
		// changes go out.
		yield return null;
		LorvaRelManager<DDSportsEventManager>.AddGenericEvent("MatchStart", null);
		// Both assignments go through the setter, so listeners see Start and then OnGoing in the
		// same frame.
		base.CurrentMatchState = MatchScene.MatchState.Start;
		base.CurrentMatchState = MatchScene.MatchState.OnGoing;
		if (this._fadeScreen != null)
		{
			// The fade is awaited only if a FadeScreen is assigned.
			yield return base.StartCoroutine(this._fadeScreen.GetFadeRoutine(0f, 1f, 1f, null, null, null));
		}
		// Awaiting RespawnBall includes its 1.5 s realtime delay, so the AI starts only once the
		// first ball exists.
		yield return base.StartCoroutine(this.RespawnBall());
		this.StartAI();
		yield break;
	}

	/// <summary>
	/// DrawTargetMarker and ScreenTransitionEnded are not handled here, so the first ball comes
	/// only from StartMatchRoutine.
	/// </summary>
	public override void EventHappened(LorvaRel se)
	{
		if (se.EventName == DDSportsPracticeEvents.GoalP1.ToString())
		{
			DDSportsEventManager.AddSportsEvent(DDSportsGameplayEvents.ResetPowerShotP2, null);
			this.CheckMatchConditions();
		}
		else if (se.EventName == DDSportsPracticeEvents.GoalP2.ToString())
		{
			DDSportsEventManager.AddSportsEvent(DDSportsGameplayEvents.ResetPowerShotP1, null);
			this.CheckMatchConditions();
		}
		else if (se.EventName != DDSportsPracticeEvents.LoadCar.ToString())
		{
			if (se.EventName != DDSportsPracticeEvents.LoadLevel.ToString())
			{
				if (se.EventName == DDGameEvents.ExitGame.ToString())
				{
					// ExitGame opens the forfeit dialog. Only its first callback unpauses and
					// returns to the tournament menu; the second does nothing.
					SingletonBase<DialogManager>.Instance.GetDialog<TournamentForfeitDialog>().Show(delegate
					{
						this.UnPause();
						SingletonBase<SceneController>.Instance.LoadScene("TournamentMenuBase");
					}, delegate
					{
					});
				}
			}
		}
	}

	[SerializeField]
	private FadeScreen _fadeScreen;
}
