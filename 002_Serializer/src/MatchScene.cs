/*
 * Runs a two-car arena match. Init loads the cars, controllers, level and goals. Goal callbacks
 * count the score and raise sports events, and EventHappened answers those events by resetting
 * power shots and checking whether either side has reached the goal limit. Ball respawning is one
 * coroutine, shared by goals, screen transitions and the out-of-bounds check in Update, and it
 * empties both ball lists before its realtime wait. Match state lives in _matchState, and only
 * writes through CurrentMatchState raise OnMatchStateChange, so Pause, UnPause and
 * CheckMatchConditions change state without notifying anyone. Init, OnGoalEvent, EventHappened and
 * EndMatch are the hooks the derived scenes override.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class MatchScene : BasicScene
{
	/// <summary>
	/// Starts with an empty handler, so the setter can invoke the event without a null check when
	/// nobody has subscribed.
	/// </summary>
	public static event MatchScene.DoOnMatchEvent OnMatchStateChange = delegate (MatchScene match)
	{
	};

	/// <summary>
	/// Every set fires OnMatchStateChange, even when the value does not change.
	/// </summary>
	public MatchScene.MatchState CurrentMatchState
	{
		get
		{
			return this._matchState;
		}
		protected set
		{
			this._matchState = value;
			MatchScene.OnMatchStateChange(this);
		}
	}

	public MatchRecord MatchRecord
	{
		get
		{
			// The record is built lazily from the current score when none exists, for example in a
			// scene whose Init does not create one. The winner index is 1 when P1 did not outscore
			// P2, so a tie counts as 1: a score of 3-1 gives 0 and 2-2 gives 1.
			if (this._matchRecord == null)
			{
				this._winningPlayer = ((this._goalsP1 <= this._goalsP2) ? 1 : 0);
				this._matchRecord = new MatchRecord(this._winningPlayer, SingletonBase<LocalizationManager>.Instance.GetString("you"), SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentName), this._goalsP1, this._goalsP2, this._matchTime);
			}
			return this._matchRecord;
		}
		protected set
		{
			this._matchRecord = value;
		}
	}

	public int GoalsP1
	{
		get
		{
			return this._goalsP1;
		}
	}

	public int GoalsP2
	{
		get
		{
			return this._goalsP2;
		}
	}

	/// <summary>
	/// Order matters here: each car is initialized right after it is added, and cars become camera
	/// targets and get controllers only once the list is complete. Goals are read from the level
	/// only after it has loaded.
	/// </summary>
	protected override void Init()
	{
		UnityEngine.Object.Instantiate(Resources.Load("Scene/ArenaBackgroundPractice"), Vector3.zero, Quaternion.identity);
		CarID carID = CarID.formula;
		CarID carID2 = CarID.formula;
		BasicScene.loadedCars = new List<Car>();
		if (carID != CarID.invalid)
		{
			BasicScene.loadedCars.Add(this._carLoader.LoadCar(carID, 1, true));
		}
		// InitializeLatestCar works on the last element of loadedCars, so it must run right after
		// each Add.
		this.InitializeLatestCar();
		if (carID2 != CarID.invalid)
		{
			BasicScene.loadedCars.Add(this._carLoader.LoadCar(carID2, 2, false));
		}
		this.InitializeLatestCar();
		// Every loaded car, human or AI, becomes a ProCamera2D target, so the camera keeps both
		// cars in frame.
		for (int i = 0; i < BasicScene.loadedCars.Count; i++)
		{
			Camera.main.GetComponent<ProCamera2D>().AddCameraTarget(BasicScene.loadedCars[i].transform, 1f, 1f, 0f, default(Vector2));
		}
		// Human cars are bound to the fixed Player1 or Player2 controller by their PlayerType.
		// Every other car gets its own new AI controller, created with its controls switched off.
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
		// Goals are appended to the existing lists, not replacing them, and come from the first
		// loaded level.
		BasicScene.activeP1Goals.Add(BasicScene.loadedLevels[0].P1Goal);
		BasicScene.activeP2Goals.Add(BasicScene.loadedLevels[0].P2Goal);
		// A fresh record with both names is created here, so in this scene the lazy MatchRecord
		// getter is not needed, and Update adds match time to this record.
		this._matchRecord = new MatchRecord();
		this._matchRecord.NameP1 = SingletonBase<LocalizationManager>.Instance.GetString("you");
		this._matchRecord.NameP2 = SingletonBase<GameManager>.Instance.GetString(DatabaseVariables.VariableString.OpponentName);
	}

	/// <summary>
	/// Strips the default renderers from the newest car before running its Init; it throws if
	/// loadedCars is empty.
	/// </summary>
	protected void InitializeLatestCar()
	{
		SingletonBase<SkinManager>.Instance.RemoveAllDefaultRenderers(BasicScene.loadedCars[BasicScene.loadedCars.Count - 1].transform);
		BasicScene.loadedCars[BasicScene.loadedCars.Count - 1].Init();
	}

	/// <summary>
	/// Both C# event handlers are removed first, so calling this twice with true still leaves
	/// exactly one subscription to each.
	/// </summary>
	protected override void SubscribeToUpdateEvents(bool subscribe)
	{
		base.SubscribeToUpdateEvents(subscribe);
		SportsInputManager.OnPauseButtonDown -= this.PauseUnpause;
		Goal.OnGoalEvent -= this.OnGoalEvent;
		if (subscribe)
		{
			Goal.OnGoalEvent += this.OnGoalEvent;
			SportsInputManager.OnPauseButtonDown += this.PauseUnpause;
			DDSportsEventManager.AddObserver(this, DDSportsPracticeEvents.GoalP1);
			DDSportsEventManager.AddObserver(this, DDSportsPracticeEvents.GoalP2);
			DDSportsEventManager.AddObserver(this, DDSportsPracticeEvents.LoadCar);
			DDSportsEventManager.AddObserver(this, DDSportsPracticeEvents.LoadLevel);
			DDSportsEventManager.AddObserver(this, DDSportsPracticeEvents.DrawTargetMarker);
			LorvaRelManager<DDSportsEventManager>.AddObserver(this, DDGameEvents.ExitGame);
			LorvaRelManager<DDSportsEventManager>.AddObserver(this, DDMenuTransitionEvents.ScreenTransitionEnded);
		}
		else
		{
			DDSportsEventManager.RemoveObserver(this, DDSportsPracticeEvents.GoalP1);
			DDSportsEventManager.RemoveObserver(this, DDSportsPracticeEvents.GoalP2);
			DDSportsEventManager.RemoveObserver(this, DDSportsPracticeEvents.LoadCar);
			DDSportsEventManager.RemoveObserver(this, DDSportsPracticeEvents.LoadLevel);
			DDSportsEventManager.RemoveObserver(this, DDSportsPracticeEvents.DrawTargetMarker);
			LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, DDGameEvents.ExitGame);
			LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, DDMenuTransitionEvents.ScreenTransitionEnded);
		}
	}

	/// <summary>
	/// The argument names the side whose goal was hit, so the other side scores: a Player2 goal
	/// raises _goalsP1 and sends GoalP2. EventHappened turns that event into a power-shot reset and
	/// the match-end check. The ball is respawned even on the deciding goal, while the horn and
	/// crowd sounds play only if the match has not ended.
	/// </summary>
	protected virtual void OnGoalEvent(PlayerType player)
	{
		Debug.Log("Goal: " + (int)player, null);
		base.StartCoroutine(this.RespawnBall());
		if (player == PlayerType.Player2)
		{
			this._goalsP1++;
			SingletonBase<GameManager>.Instance.StartSloMo(0.8f);
			DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.GoalP2, null);
		}
		else
		{
			this._goalsP2++;
			SingletonBase<GameManager>.Instance.StartSloMo(0.8f);
			DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.GoalP1, null);
		}
		if (this._matchState != MatchScene.MatchState.End)
		{
			SingletonBase<AudioManager>.Instance.FXPlayOneShot("Goal_Horn_var2", 1f, 1f, 0f, false);
			SingletonBase<AudioManager>.Instance.PlayRandomFXOneShot(new string[]
			{
				"Crowd_Goal_01",
				"Crowd_Goal_02"
			}, 1f, 1f, 0f);
		}
	}

	public override void EventHappened(LorvaRel se)
	{
		// GoalP1 (P2 scored) resets P2's power shot and GoalP2 resets P1's, before the score is
		// checked.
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
				if (se.EventName == DDSportsPracticeEvents.DrawTargetMarker.ToString())
				{
					// Target markers appear only in debug builds, placed at the Vector3 carried in
					// EventObject.
					if (Debug.isDebugBuild)
					{
						UnityEngine.Object.Instantiate<GameObject>(this._matchData.TargetMarker).transform.position = (Vector3)se.EventObject;
					}
				}
				else if (se.EventName == DDMenuTransitionEvents.ScreenTransitionEnded.ToString())
				{
					// A ball is spawned and the AI started only if no ball is active, so a
					// transition during play does not add a second ball.
					if (BasicScene.ActiveBalls.Count <= 0)
					{
						base.StartCoroutine(this.RespawnBall());
						base.StartAI();
					}
				}
				else if (se.EventName == DDGameEvents.ExitGame.ToString())
				{
					// Unpausing restores the global Time.timeScale to 1 before the tournament menu
					// loads, since the time scale carries across scene loads.
					this.UnPause();
					SingletonBase<SceneController>.Instance.LoadScene("TournamentMenuBase");
				}
			}
		}
	}

	/// <summary>
	/// Ends the match once, when either side reaches _maxGoals. With _maxGoals at 3, a score of 3-1
	/// sets End and WinningPlayer 0, and any later goal returns early. The state is written
	/// directly, so OnMatchStateChange is not raised here; EndMatch is where subclasses react.
	/// </summary>
	protected void CheckMatchConditions()
	{
		if (this._matchState == MatchScene.MatchState.End)
		{
			return;
		}
		if (this._goalsP1 >= this._maxGoals || this._goalsP2 >= this._maxGoals)
		{
			this._matchState = MatchScene.MatchState.End;
			if (this._matchRecord != null)
			{
				this._matchRecord.WinningPlayer = ((this._goalsP1 <= this._goalsP2) ? 1 : 0);
				this._matchRecord.GoalsP1 = this._goalsP1;
				this._matchRecord.GoalsP2 = this._goalsP2;
			}
			this.EndMatch();
		}
	}

	public override string ObserverId()
	{
		return "MatchScene";
	}

	protected virtual IEnumerator RespawnBall()
	{
		if (BasicScene.createdBalls == null)
		{
			BasicScene.createdBalls = new List<Rigidbody2D>();
		}
		// Old balls are killed and both lists emptied before the wait. Update's out-of-bounds
		// check then no longer sees a ball, so it starts only one respawn.
		while (BasicScene.createdBalls.Count > 0)
		{
			if (BasicScene.createdBalls[0] != null)
			{
				this.KillBall(BasicScene.createdBalls[0].gameObject);
			}
			BasicScene.createdBalls.RemoveAt(0);
		}
		if (BasicScene.activeBalls == null)
		{
			BasicScene.activeBalls = new List<Rigidbody2D>();
		}
		BasicScene.activeBalls.Clear();
		// This wait uses real time, so slow motion or a zero timeScale does not stretch the 1.5 s.
		yield return new WaitForSecondsRealtime(1.5f);
		// The new ball goes into both lists, becomes a camera target and gets the respawn effect
		// at the level's spawn point.
		BasicScene.createdBalls.Add(UnityEngine.Object.Instantiate<GameObject>(this._matchData.BallPrefab, base.ActiveLevel.BallSpawnLocation.position, Quaternion.identity).GetComponent<Rigidbody2D>());
		BasicScene.activeBalls.Add(BasicScene.createdBalls[BasicScene.createdBalls.Count - 1]);
		Camera.main.GetComponent<ProCamera2D>().AddCameraTarget(BasicScene.createdBalls[BasicScene.createdBalls.Count - 1].transform, 1f, 1f, 0f, default(Vector2));
		this.RespawnEffect(base.ActiveLevel.BallSpawnLocation.position);
		yield break;
	}

	protected virtual void RespawnEffect(Vector3 position)
	{
		UnityEngine.Object.Instantiate<GameObject>(this._matchData.RespawnEffectPrefab).transform.position = position;
	}

	protected virtual void KillBall(GameObject ball)
	{
		// The ball is untagged and then given to DestroyAfterTime with a 0.5 s delay and the
		// respawn effect as its death effect.
		ball.tag = "Untagged";
		ball.AddComponent<DestroyAfterTime>().SetTime(0.5f).SetDeathEffect(this._matchData.RespawnEffectPrefab);
	}

	protected virtual void EndMatch()
	{
	}

	private void Update()
	{
		// Nothing runs until both the ball list and the car list exist.
		if (BasicScene.createdBalls == null || BasicScene.loadedCars == null)
		{
			return;
		}
		// Out of bounds means x outside -800..800 or y outside -350..900. Only the first created
		// ball is checked, and a stray ball triggers a full respawn.
		if (BasicScene.createdBalls.Count > 0 && BasicScene.createdBalls[0] != null && (BasicScene.createdBalls[0].transform.position.y < -350f || BasicScene.createdBalls[0].transform.position.y > 900f || BasicScene.createdBalls[0].transform.position.x < -800f || BasicScene.createdBalls[0].transform.position.x > 800f))
		{
			base.StartCoroutine(this.RespawnBall());
		}
		foreach (Car car in BasicScene.loadedCars)
		{
			// A stray car is sent back to its side's start, (-250, 50) for Player1 and (250, 50)
			// for any other car, and its power shot and acting forces are reset.
			if (car.transform.position.y < -350f || car.transform.position.y > 900f || car.transform.position.x < -800f || car.transform.position.x > 800f)
			{
				if (car.Player == PlayerType.Player1)
				{
					DDSportsEventManager.AddSportsEvent(DDSportsGameplayEvents.ResetPowerShotP1, null);
					car.transform.position = new Vector3(-250f, 50f, 0f);
				}
				else
				{
					DDSportsEventManager.AddSportsEvent(DDSportsGameplayEvents.ResetPowerShotP2, null);
					car.transform.position = new Vector3(250f, 50f, 0f);
				}
				car.ResetActingForces();
			}
		}
		// Match time grows by scaled Time.deltaTime, so it stops at timeScale 0 and slows during
		// slow motion. It only grows while a record exists and the match is not over.
		if (this._matchState != MatchScene.MatchState.End && this._matchRecord != null)
		{
			this._matchRecord.MatchTime += Time.deltaTime;
		}
	}

	private void PauseUnpause()
	{
		// Only OnGoing and Paused toggle; the pause button does nothing in Start or End.
		if (this._matchState == MatchScene.MatchState.OnGoing)
		{
			this.Pause();
		}
		else if (this._matchState == MatchScene.MatchState.Paused)
		{
			this.UnPause();
		}
	}

	/// <summary>
	/// A timeScale of 0 freezes physics and all deltaTime-driven code. The state changes without
	/// raising OnMatchStateChange.
	/// </summary>
	protected virtual void Pause()
	{
		this._matchState = MatchScene.MatchState.Paused;
		Time.timeScale = 0f;
		LorvaRelManager<DDSportsEventManager>.AddGenericEvent(DDGameEvents.PauseGame, null);
	}

	protected virtual void UnPause()
	{
		this._matchState = MatchScene.MatchState.OnGoing;
		Time.timeScale = 1f;
		LorvaRelManager<DDSportsEventManager>.AddGenericEvent(DDGameEvents.UnpauseGame, null);
	}

	protected MatchScene.MatchState _matchState = MatchScene.MatchState.OnGoing;

	/// <summary>
	/// Stays -1 until the lazy MatchRecord getter computes a winner.
	/// </summary>
	private int _winningPlayer = -1;

	protected MatchRecord _matchRecord;

	protected int _goalsP1;

	protected int _goalsP2;

	/// <summary>
	/// Goals either side needs to end the match.
	/// </summary>
	protected int _maxGoals = 3;

	private float _matchTime;

	public enum MatchState
	{
		Start,
		OnGoing,
		Paused,
		End
	}

	public delegate void DoOnMatchEvent(MatchScene match);
}
