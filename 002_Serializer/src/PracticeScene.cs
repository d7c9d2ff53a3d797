/*
 * Runs a single-car practice version of the match scene. Init loads one formula car with its
 * controller, camera target, default level and goals, then raises MatchStart. Goals only respawn
 * the ball and send goal events, without changing the score. Since nothing in this scene raises
 * the score and no match record is created, the inherited goal-limit check does not end the match,
 * and Update adds no match time.
 */
using System;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class PracticeScene : MatchScene
{
	protected override void Init()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Scene/ArenaBackgroundPractice"), Vector3.zero, Quaternion.identity);
		CarID carId = CarID.formula;
		BasicScene.loadedCars = new List<Car>();
		if (carId != CarID.invalid)
		{
			BasicScene.loadedCars.Add(this._carLoader.LoadCar(carId, 1, false));
		}
		// Must follow the Add, since it initializes whatever car is last in loadedCars.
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
		BasicScene.loadedLevels.Add(this._levelLoader.LoadLevel(this._matchData.DefaultLevel.Id));
		BasicScene.activeP1Goals.Add(BasicScene.loadedLevels[0].P1Goal);
		BasicScene.activeP2Goals.Add(BasicScene.loadedLevels[0].P2Goal);
		// MatchStart is raised at the end of Init itself, while the tournament scene defers it by
		// a frame.
		LorvaRelManager<DDSportsEventManager>.AddGenericEvent("MatchStart", null);
	}

	/// <summary>
	/// The base method is not called, so goals are neither counted nor marked with horn and crowd
	/// sounds.
	/// </summary>
	protected override void OnGoalEvent(PlayerType player)
	{
		base.StartCoroutine(this.RespawnBall());
		if (player == PlayerType.Player2)
		{
			SingletonBase<GameManager>.Instance.StartSloMo(0.8f);
			// Only a Player2 goal resets the power shot and triggers slow motion. Because GoalP2
			// still reaches EventHappened, ResetPowerShotP1 is also sent there.
			DDSportsEventManager.AddSportsEvent(DDSportsGameplayEvents.ResetPowerShotP1, null);
			DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.GoalP2, null);
		}
		else
		{
			// A Player1 goal sends only GoalP1, which the inherited EventHappened answers with
			// ResetPowerShotP2.
			DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.GoalP1, null);
		}
	}

	/// <summary>
	/// Returns an id distinct from the base scene's.
	/// </summary>
	public override string ObserverId()
	{
		return "PracticeSceneManager";
	}
}
