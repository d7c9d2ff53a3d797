/*
 * Runs the single-player football tournament menu screen. On entry it sets the play cost label and
 * the camera position for the screen resolution, then a coroutine waits a frame to show boosters,
 * background, tournament controller, prize bar and match label, and records the tutorial as
 * completed on the first visit. While enabled it observes five events: free spins open the prize
 * machine, an energy shortage opens a dialog when online, and booster changes refresh the cost.
 * The listen flag is set by OnEnable and cleared by OnDisable or by a successful play click, so
 * OnClickPlay starts at most one round per enable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SuperSoccer1PTournamentMenu : MenuScreenBase, ILorvaRelObserver
{
	public delegate void DoOnGameModeMenuEvent();

	[SerializeField]
	[Header("Components")]
	private GameObject FadeScreen;
	[SerializeField]
	private GameObject PrizeMachine;
	[SerializeField]
	private TournamentPrizeBarUI PrizeUIBar;
	[SerializeField]
	private Camera TournamentCamera;
	[SerializeField]
	private MatchLabel _matchLabel;
	[SerializeField]
	private RawImage _rawImage;
	[SerializeField]
	private TournamentController _controller;
	[SerializeField]
	private BoosterUIManager _boosterUIManger;
	[SerializeField]
	private GameObject PlayButton;
	[SerializeField]
	private Text Cost;

	private bool listen;

	private GameObject AnimateFromTop;

	public event DoOnGameModeMenuEvent OnGameModeMenuEvent = delegate { };

	public override void WillEnterMenu()
	{
		Serializer.PlayerDataObject playerDataObject = SingletonBase<GameManager>.Instance.PlayerData;
		// The cost label is only set once the tutorial is completed, so on the first visit Cost
		// keeps its prior text; LateInit marks the tutorial afterwards, so later entries set it.
		if (playerDataObject.CompletedTutorials.Contains("SuperSoccerTournamentTutorial"))
		{
			if (SingletonBase<BoosterManager>.Instance.GetActiveBooster() == Boosters.Energy)
			{
				Cost.text = SingletonBase<DDDatabase>.Instance.AdData.EnergyBoosterCost.ToString();
			}
			else
			{
				Cost.text = SingletonBase<ResourceManager>.Instance.GetTournamentCost.ToString();
			}
		}
		if (SingletonBase<GameManager>.Instance.IsTabletResolution())
		{
			// Only y and z change between tablet and other resolutions; the camera's current x is
			// kept.
			TournamentCamera.transform.localPosition = new Vector3(TournamentCamera.transform.localPosition.x, -140, -375);
		}
		else
		{
			TournamentCamera.transform.localPosition = new Vector3(TournamentCamera.transform.localPosition.x, -110, -320);
		}
		// The coroutine is started before the base call, and its body only runs from the next
		// frame.
		StartCoroutine(LateInit());
		base.WillEnterMenu();
	}

	private IEnumerator LateInit()
	{
		// Waiting one frame puts the UI setup below after this frame's menu-entry work.
		yield return null;
		SingletonBase<BoosterManager>.Instance.ShowBoosterPopups(true);
		MenuBackgroundScript.Instance.SetBackground(Utils.SportsType.Football);
		// Passing true also finds an inactive controller, which is then activated; the lookup in
		// WillExitMenu passes no flag, so it only finds an active one.
		TournamentController controller = GetComponentInChildren<TournamentController>(true);
		PrizeUIBar.Initialize();
		if (controller != null)
		{
			controller.gameObject.SetActive(true);
			controller.ShowTournament();
		}
		_rawImage.gameObject.SetActive(true);
		_matchLabel.ShowLabel();
		// A second frame passes before the particle scale is set and boosters are initialised.
		yield return null;
		if (SingletonBase<GameManager>.Instance.IsTabletResolution())
		{
			_controller.IconParticleEffect.transform.localScale = new Vector3(0.81f, 1.1f, 1.0f);
		}
		else
		{
			_controller.IconParticleEffect.transform.localScale = new Vector3(0.81f, 1.35f, 1.0f);
		}
		_boosterUIManger.Init();
		// The tutorial event is sent, then the name is added and saved, so this block runs once
		// per save.
		if (!SingletonBase<GameManager>.Instance.PlayerData.CompletedTutorials.Contains("SuperSoccerTournamentTutorial"))
		{
			LorvaRelManager<DDSportsEventManager>.AddGenericEvent("SuperSoccerTournamentTutorial");
			SingletonBase<GameManager>.Instance.PlayerData.CompletedTutorials.Add("SuperSoccerTournamentTutorial");
			SingletonBase<GameManager>.Instance.SaveGame();
		}
	}

	public override void WillExitMenu()
	{
		TournamentController componentInChildren = GetComponentInChildren<TournamentController>();
		if (componentInChildren != null)
		{
			componentInChildren.HideTournament();
		}
		_matchLabel.HideLabel();
		_boosterUIManger.Hide();
		base.WillExitMenu();
	}

	public void ShowPrizeMachineWithFreeSpin()
	{
		// OnPrizeMachineEnded is subscribed here and removed only when it sees Ended with no free
		// spins left.
		PrizeMachine.GetComponent<PrizeMachineUI>().SetFreeSpins(SingletonBase<GameManager>.Instance.PlayerData.freeSpins);
		PrizeMachine.GetComponent<PrizeMachineUI>().stateChangedDelegate += OnPrizeMachineEnded;
		PrizeMachine.SetActive(true);
		FadeScreen.SetActive(true);
		// The fade screen scales in over 0.1 seconds; its callback acts only when freeSpins is
		// zero or below, otherwise machine and fade stay shown.
		QuareNex.SimpleTransformScaling(FadeScreen.transform, 0.1f, null, delegate(DDAnimator.AnimationEventType type)
		{
			if (SingletonBase<GameManager>.Instance.PlayerData.freeSpins <= 0)
			{
				if (type == DDAnimator.AnimationEventType.AnimationFinished)
				{
					QuareNex.SimpleTransformScaling(PrizeMachine.transform, 0.25f, null, delegate(DDAnimator.AnimationEventType t)
					{
						// Any event other than AnimationFinished from the machine scaling hides both
						// objects; a completed scale leaves them shown.
						if (t != DDAnimator.AnimationEventType.AnimationFinished)
						{
							PrizeMachine.SetActive(false);
							FadeScreen.SetActive(false);
						}
					});
				}
				else
				{
					// Any fade event other than AnimationFinished hides the machine and fade at
					// once.
					PrizeMachine.SetActive(false);
					FadeScreen.SetActive(false);
				}
			}
		});
	}

	/// <summary>
	/// Nothing happens while free spins remain; with none left, every state saves and raises
	/// OnGameModeMenuEvent, but only Ended unsubscribes and starts the hide coroutine.
	/// </summary>
	private void OnPrizeMachineEnded(PrizeMachineUI.PrizeMachineStateChanged state)
	{
		if (SingletonBase<GameManager>.Instance.PlayerData.freeSpins <= 0)
		{
			if (state == PrizeMachineUI.PrizeMachineStateChanged.Ended)
			{
				PrizeMachine.GetComponent<PrizeMachineUI>().stateChangedDelegate -= OnPrizeMachineEnded;
				StartCoroutine(WaitForPopupToClose());
			}
			SingletonBase<GameManager>.Instance.SaveGame();
			if (OnGameModeMenuEvent != null)
			{
				OnGameModeMenuEvent();
			}
		}
	}

	private IEnumerator WaitForPopupToClose()
	{
		// Polls at the end of each frame until DialogManager shows no dialog, then hides the
		// machine if active and always hides the fade.
		yield return new WaitForEndOfFrame();
		while (SingletonBase<DialogManager>.Instance.IsShowingDialog)
		{
			yield return new WaitForEndOfFrame();
		}
		if (PrizeMachine.activeInHierarchy)
		{
			PrizeMachine.SetActive(false);
		}
		FadeScreen.SetActive(false);
	}

	public override void DidEnterMenu()
	{
		base.DidEnterMenu();
		NotificationHandler.SetAllNotifications();
		// The notification prompt is only asked for when energy is low, after all notifications
		// are set.
		if (SingletonBase<ResourceManager>.Instance.HasLowEnergy())
		{
			NotificationHandler.AskNotifications();
		}
	}

	public override void DidExitMenu()
	{
		base.DidExitMenu();
		_boosterUIManger.HideCompletely();
	}

	public void EventHappened(LorvaRel se)
	{
		// Events are matched by comparing the event name with each enum value's string.
		if (se.EventName == DDSportsEvents.FreeSpinsUpdated.ToString())
		{
			// A FreeSpinsUpdated event with zero spins left does nothing.
			if (SingletonBase<GameManager>.Instance.PlayerData.freeSpins > 0)
			{
				ShowPrizeMachineWithFreeSpin();
			}
		}
		else if (se.EventName == DDSportsResourceEvents.NotEnoughEnergy.ToString())
		{
			// When offline, no out-of-energy dialog is shown.
			if (SingletonBase<TimeManager>.Instance.IsOnline)
			{
				OutOfEnergyDialog dialog = SingletonBase<DialogManager>.Instance.GetDialog<OutOfEnergyDialog>();
				dialog.Show(SingletonBase<ResourceManager>.Instance.NextEnergyAdditionInMinutes);
			}
		}
		else if (se.EventName == DDSportsTournamentEvents.PointPopupClosed.ToString())
		{
			DDSportsEventManager.AddSportsEvent(DDSportsEvents.ResumeCounters, null);
			LorvaRelManager<DDSportsEventManager>.AddGenericEvent(DDLeaderboardEvents.LeaderboardUpdated);
			// The Restart trigger only fires in round 1.
			if (_controller.RoundNumber() == 1)
			{
				_rawImage.GetComponent<Animator>().SetTrigger("Restart");
			}
		}
		else if (se.EventName == DDSportsAdEvents.BoosterActivated.ToString())
		{
			if (SingletonBase<BoosterManager>.Instance.GetActiveBooster() == Boosters.Energy)
			{
				Cost.text = SingletonBase<DDDatabase>.Instance.AdData.EnergyBoosterCost.ToString();
			}
			else
			{
				Cost.text = SingletonBase<ResourceManager>.Instance.GetTournamentCost.ToString();
			}
		}
		else if (se.EventName == DDSportsAdEvents.BoosterEnded.ToString())
		{
			// An ended booster always reverts to the plain tournament cost.
			Cost.text = SingletonBase<ResourceManager>.Instance.GetTournamentCost.ToString();
		}
	}

	public string ObserverId()
	{
		return "SuperSoccer1PTournament";
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// The five observers added here match those removed in OnDisable.
		DDSportsEventManager.AddObserver(this, DDSportsEvents.FreeSpinsUpdated);
		DDSportsEventManager.AddObserver(this, DDSportsResourceEvents.NotEnoughEnergy);
		DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.PointPopupClosed);
		DDSportsEventManager.AddObserver(this, DDSportsAdEvents.BoosterActivated);
		DDSportsEventManager.AddObserver(this, DDSportsAdEvents.BoosterEnded);
		listen = true;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		DDSportsEventManager.RemoveObserver(this, DDSportsEvents.FreeSpinsUpdated);
		DDSportsEventManager.RemoveObserver(this, DDSportsResourceEvents.NotEnoughEnergy);
		DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.PointPopupClosed);
		DDSportsEventManager.RemoveObserver(this, DDSportsAdEvents.BoosterActivated);
		DDSportsEventManager.RemoveObserver(this, DDSportsAdEvents.BoosterEnded);
		listen = false;
	}

	public void OnClickPlay()
	{
		// TryToUseTournamentEnergy is only called while listen is true, so no energy is spent
		// while disabled; clearing listen makes further clicks do nothing until OnEnable runs
		// again.
		if (listen && SingletonBase<ResourceManager>.Instance.TryToUseTournamentEnergy())
		{
			listen = false;
			_controller.StartRound();
		}
	}
}
