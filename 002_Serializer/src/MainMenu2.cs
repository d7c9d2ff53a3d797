/*
 * Drives the main menu screen that holds the sport card carousel and walks the player through the
 * scripted first-time flow. Start and WaitForPlayfab read the per-sport FirstTimeFlowTimes from
 * GameManager's player data and order the carousel cards by them through SetupCardPlacements. On
 * each entry, WillEnterMenu links bobblehead messages to shrinking and restoring the carousel, and
 * does this only once. DidEnterMenu unlocks controls by game phase and starts the CheckFTF
 * coroutine, and WillExitMenu stops it again. CheckFTF polls the integer gamePhase every frame,
 * and at set phases it advances the phase, grants tickets and saves the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;


using Utils;

public class MainMenu2 : MenuScreenBase 
{
	[SerializeField]
	private CardCarousel CardCarousel;
	[SerializeField]
	private Button DailyTicketsButton;
	[SerializeField]
	private RectTransform animatedFromBottom;
	[SerializeField]
	private Button achievementButton;
	[SerializeField]
	private Sprite achievementImageIOS;
	[SerializeField]
	private NewBobbleheadUIScript BobbleheadUI;
	[SerializeField]
	private GameObject CardCarouselContainer;
	[SerializeField]
	private GameObject FadeScreen;
	[SerializeField]
	private AnimationCurve ButtonShowUpAnimation;
	[SerializeField]
	private Button backButton;

	LocalizationManager _lman;

	/// <summary>
	/// Set once the bobblehead events are subscribed, so re-entering the menu does not add the same
	/// handlers again and run Minimize or Maximize twice per message.
	/// </summary>
	bool registerToBobblehead = false;

	/// <summary>
	/// Binds to a native function linked statically into the player through the "__Internal"
	/// library name.
	/// </summary>
	[DllImport ("__Internal")]
	public static extern bool CanOpenFbURL();

	private bool firstTimeSinceSceneLoaded = true;
	/// <summary>
	/// Last gamePhase handled by CheckFTF. Starting at -1 makes the first pass treat whatever phase
	/// is current as a change. Because it is a field, it survives menu exits, so re-entering with
	/// an unchanged phase does not replay that phase's actions.
	/// </summary>
	private int myGamePhase = -1;

	/// <summary>
	/// Initialize
	/// </summary>
	protected override void Start()
	{		
		base.Start();

		_lman = SingletonBase<LocalizationManager>.Instance;
		// Runs before SetupCardPlacements, which reads FirstTimeFlowTimes and throws if that
		// dictionary is null or empty.
		SingletonBase<GameManager>.Instance.SetDefaultFTFCardOrder();

		SetupCardPlacements();

		CardCarouselContainer.SetActive(true);
	}

	/// <summary>
	/// This event handler is invoked just before the menu exits
	/// </summary>
	public override void WillExitMenu()
	{
		base.WillExitMenu();

		// Restores the carousel when the menu is left, in case a bobblehead message had minimized
		// it.
		this.CardCarousel.Maximize();
		if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase >= (int)Utils.Phases.Complete)
		{
			BobbleheadUI.HideMessages();
		}

		// Stopping by name works because DidEnterMenu starts the coroutine with the same string; a
		// coroutine started from an IEnumerator reference would not be stopped this way.
		StopCoroutine("CheckFTF");
	}

	/// <summary>
	/// This event handler is invoked just before the menu enters
	/// </summary>
	public override void WillEnterMenu()
	{
		base.WillEnterMenu();

		if (!registerToBobblehead)
		{		
			BobbleheadUI.BobbleheadMessageShow += this.CardCarousel.Minimize;
			BobbleheadUI.BobbleheadMessageHide += this.CardCarousel.Maximize;
			registerToBobblehead = true;
		}
		// Stays disabled until DidEnterMenu or CheckFTF reaches a phase that enables it.
		DailyTicketsButton.interactable = false;
		this.FadeScreen.SetActive(false);
	}


	/// <summary>
	/// Shows the fade screen while the first-time-flow times are awaited and falls back to the
	/// default order when they are null or empty. It then rebuilds the card order, reveals the
	/// carousel and calls SetStart after 0.1 seconds.
	/// </summary>
	IEnumerator WaitForPlayfab()
	{
		this.FadeScreen.SetActive(true);

		float tmax = -1;

		while (tmax > 0  && (SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes == null ))
		{
			tmax -= Time.deltaTime;
			yield return null;
		}

		if (SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes == null || SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes.Count <= 0)
		{
			SingletonBase<GameManager>.Instance.SetDefaultFTFCardOrder();
		}

		SetupCardPlacements();

		this.CardCarouselContainer.SetActive(true);
		this.FadeScreen.SetActive(false);

		// Invoke finds SetStart by its name string, so renaming that method breaks this call
		// without a compile error.
		Invoke("SetStart", 0.1f);
	}

	/// <summary>
	/// Orders carousel cards by ascending first-time-flow time. Keys are matched to SportsType
	/// names, and any key that matches none falls back to AmericanFootball. SortedList.Add throws
	/// if two sports share the same time, and an empty dictionary makes GetByIndex(0) throw.
	/// </summary>
	void SetupCardPlacements()
	{

		GameObject firstItem = this.CardCarousel.transform.GetChild(0).gameObject;

		SortedList sorted = new SortedList();

		// Break down the dictionary to a sortable list

		foreach(string key in SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes.Keys)
		{
			Utils.SportsType toKey = Utils.SportsType.AmericanFootball;
			if (key == Utils.SportsType.Football.ToString())
			{
				toKey = Utils.SportsType.Football;
			}
			else if (key == Utils.SportsType.Icehockey.ToString())
			{
				toKey = Utils.SportsType.Icehockey;
			}
			else if (key == Utils.SportsType.AmericanFootball.ToString())
			{
				toKey = Utils.SportsType.AmericanFootball;
			}
			else if (key == Utils.SportsType.Golf.ToString())
			{
				toKey = Utils.SportsType.Golf;
			}
			else if (key == Utils.SportsType.Basketball.ToString())
			{
				toKey = Utils.SportsType.Basketball;
			}
			else if (key == Utils.SportsType.MotorSports.ToString())
			{
				toKey = Utils.SportsType.MotorSports;
			}
			else if (key == Utils.SportsType.Volleyball.ToString())
			{
				toKey = Utils.SportsType.Volleyball;
			}

			int time = SingletonBase<GameManager>.Instance.PlayerData.FirstTimeFlowTimes[key];
			sorted.Add(time, toKey);
		}


		// Index 0 holds the smallest time, so its sport becomes the carousel target.
		SingletonBase<GameManager>.Instance.PlayerData.CarouselTarget = ((Utils.SportsType)sorted.GetByIndex(0)).ToString();

		// And now loop the sorted list according to values.
		for(int i = sorted.Keys.Count - 1; i >= 0; i--)
		{
			// Walking from the largest time down makes the smallest time the last card passed to
			// SetCardAsFirst. Example: Football 10, Icehockey 20 and Golf 30 give calls for Golf,
			// Icehockey, then Football, and Football is also the target.
			int key = (int)sorted.GetKey(i);

			this.CardCarousel.SetCardAsFirst((Utils.SportsType)sorted[key]);
		}

	}
	/// <summary>
	/// This event handler is invoked just after the menu enters
	/// </summary>
	public override void DidEnterMenu()
	{
		base.DidEnterMenu();
		
		AnalyticsController.Event("Enter Main Menu", new string[]{"Menu"});

		firstTimeSinceSceneLoaded = false;

		// Phases are stored as ints and compared with Utils.Phases values, so these checks depend
		// on the enum listing phases in play order.
		if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase >= (int)Utils.Phases.GiveFirstTickets)
		{
			DailyTicketsButton.interactable = true;
			// The ticket spawner is started from the scaling animation's event callback rather
			// than immediately.
			QuareNex.SimpleTransformScaling(DailyTicketsButton.transform, 0.25f, ButtonShowUpAnimation, delegate(DDAnimator.AnimationEventType type) {
				DailyTicketsButton.GetComponent<DailyTicketScript>().StartTicketSpawning();
			});
		}

		if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase < (int)Utils.Phases.GiveFirstTickets)
		{
			this.CardCarousel.touchEnabled = false;
		}
		else
		{
			this.CardCarousel.touchEnabled = true;
		}

		StartCoroutine("CheckFTF");

		// Before ShowMissions the back button stays locked; CheckFTF unlocks it once the first
		// tickets are all claimed.
		if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase < (int)Utils.Phases.ShowMissions)
		{
			this.CardCarousel.HighlightSelected();
			backButton.interactable = false;
		}
	}

	void SetStart()
	{
		this.CardCarousel.SetStart();
	}

	public void OnClickVS()
	{
		// Player one is human and player two is AI, giving a match against the computer.
		_gman.matchSettings.p1AIOn = false;
		_gman.matchSettings.p2AIOn = true;
		TransitionToNextScreen(Utils.Menus.CarSelection);


		if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)(Utils.Phases.AMFBlock))
		{
			BobbleheadUI.HideMessages();
		}
	}

	public void OnClickFacebook()
	{
		Debug.Log("Facebook selected");

		// Opens the page through the installed Android app's deep link, otherwise in the browser;
		// the package check is Android-specific.
		if (Utils.AndroidSpecific.IsAndroidPackageInstalled("com.facebook.katana"))
		{
			Application.OpenURL("fb://facewebmodal/f?href=https://www.facebook.com/ExampleGamePage/");
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/page/100000000000000/");
		}
	}
	
	public void OnClickAchievements()
	{
		// loadingSocial blocks repeated taps while an authentication request is still pending.
		if (SingletonBase<GameManager>.Instance.loadingSocial)
		{
			return;
		}

		if (!SingletonBase<GameManager>.Instance.achievementsInit)
		{	
			SingletonBase<GameManager>.Instance.SAM.Initialize();
		}
		
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{	
			// Set before Authenticate and cleared first thing in its callback, whatever the
			// result.
			SingletonBase<GameManager>.Instance.loadingSocial = true;
			Social.localUser.Authenticate(delegate(bool success){
				SingletonBase<GameManager>.Instance.loadingSocial = false;
				if (success) 
				{
					// A successful login is stored in askLogin and saved before the achievements
					// UI opens.
					SingletonBase<GameManager>.Instance.PlayerData.askLogin = true;
					SingletonBase<GameManager>.Instance.SaveGame();
					Social.ShowAchievementsUI();

				} else {
					// On failure askLogin is cleared without saving, and an info popup with
					// localized text is shown; its single delegate only hides the popup.
					SingletonBase<GameManager>.Instance.PlayerData.askLogin = false;
					Popup popup = MenuHandlerScript.GetPopup(Utils.Popups.Info);

					Popup.BtnDelegate btnConfirmCancelDelegate = delegate(){
						// Hide this
						popup.Hide();
					};

					string sorry = SingletonBase<LocalizationManager>.Instance.GetString("sorry");
					string cannotLogIn = SingletonBase<LocalizationManager>.Instance.GetString("cannot_log_in");

					popup.Init(sorry, cannotLogIn, string.Empty, string.Empty, string.Empty, null, Vector2.zero, btnConfirmCancelDelegate, null);
					MenuHandlerScript.ShowPopup(popup);
				}
			});
		}
	}

	/// <summary>
	/// Facebook like button clicked
	/// </summary>
	public void FacebookLikeClicked()
	{
		// The page opens on every click; only the coin reward below is limited to once.
		if (Utils.AndroidSpecific.IsAndroidPackageInstalled("com.facebook.katana"))
		{
			Application.OpenURL("fb://facewebmodal/f?href=https://www.facebook.com/ExampleGamePage/");
		}
		else
		{
			Application.OpenURL("https://www.facebook.com/100000000000000/");
		}

		
		var gman = SingletonBase<GameManager>.Instance;
		// fbLikeRewardReclaimed is set and saved in the same pass as the coins, so later clicks
		// return here without paying again.
		if (gman.PlayerData.fbLikeRewardReclaimed == true)
		{
			return;
		}

		gman.PlayerData.fbLikeRewardReclaimed = true;
		gman.PlayerData.coins += GlobalConstants.FBLikeRewardAmount;
		SingletonBase<GameManager>.Instance.GotIncomeFromSource( GlobalConstants.FBLikeRewardAmount, "FB like reward");
		gman.SaveGame();

		SingletonBase<GameManager>.Instance.AddCoins(GlobalConstants.FBLikeRewardAmount);
	
		AnalyticsController.Event("Like On Facebook Clicked", new string[]{"Social"});
		Debug.Log("Facebook like complete.");
	}

	public void OnClickCard(CardCarouselItem card)
	{
		// Stores the chosen sport and event type on GameManager before moving to the progression
		// menu.
		SingletonBase<GameManager>.Instance.lastActiveSports = card.SType;
		SingletonBase<GameManager>.Instance.lastActiveEvent = card.EType;

		MenuHandlerScript.TransitionToNextScreen(Utils.Menus.NewProgressionMenu);
	}

	public void OnClickEveryplay()
	{
		Debug.Log("Everyplay selected");
	}


	/// <summary>
	/// Polls every frame until gamePhase reaches Complete. The first block watches ticket claiming
	/// during GiveFirstTickets. The second reacts once to each new phase value, compared against
	/// myGamePhase.
	/// </summary>
	IEnumerator CheckFTF()
	{
		// A local, so each new start of the coroutine can run the unlock-and-highlight step once
		// again.
		bool unclaimedTicketsChecked = false;

		while (SingletonBase<GameManager>.Instance.PlayerData.gamePhase < (int)Utils.Phases.Complete)
		{
	
			// Check for unclaimed tickets
			if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)Utils.Phases.GiveFirstTickets)
			{
				// When all tickets are claimed, the back button is unlocked and highlighted once;
				// while any remain, it stays disabled.
				if (SingletonBase<GameManager>.Instance.PlayerData.UnclaimedTickets == 0)
				{		
					if (!unclaimedTicketsChecked)
					{
						backButton.interactable = true;
						SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();
						SingletonBase<FirstTimeFlowHighlighter>.Instance.Highlight(backButton.gameObject);
						BobbleheadUI.HideMessages();		
						this.CardCarousel.Maximize();
						unclaimedTicketsChecked = true;
					}
				}
				else
				{
					backButton.interactable = false;
				}
			}

			

			// Check for game phase updates;
			if (myGamePhase != SingletonBase<GameManager>.Instance.PlayerData.gamePhase)
			{
				// Enables the daily tickets button. Through the animation callback,
				// DelayedTicketGiving then moves the phase on, so a later frame sees a new phase.
				if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)Utils.Phases.DailyTickets)
				{

					DailyTicketsButton.interactable = true;
					QuareNex.SimpleTransformScaling(DailyTicketsButton.transform, 0.25f, ButtonShowUpAnimation, delegate(DDAnimator.AnimationEventType type) 
					{
						DelayedTicketGiving();
						DailyTicketsButton.GetComponent<DailyTicketScript>().StartTicketSpawning();
					});


					backButton.interactable = false;

				}

				// CarPurchase goes straight to AMFBlock, and because the AMFBlock check follows,
				// the highlight reset runs in the same pass. Example: CarPurchase becomes AMFBlock
				// and is logged and saved, the highlight is reset, and myGamePhase records
				// AMFBlock.
				if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)Utils.Phases.CarPurchase)
				{
					// Go to sessions
					SingletonBase<GameManager>.Instance.PlayerData.gamePhase = (int)Utils.Phases.AMFBlock;
					SingletonBase<AnalyticsManager>.Instance.LogFirstTimeFlow(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
					SingletonBase<GameManager>.Instance.SaveGame();
				}

				if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)Utils.Phases.AMFBlock)
				{
					SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();
				}

				if (SingletonBase<GameManager>.Instance.PlayerData.gamePhase == (int)Utils.Phases.WaitComplete)
				{
					// Advances one step past WaitComplete, grants three unclaimed tickets, then
					// saves.
					SingletonBase<GameManager>.Instance.PlayerData.gamePhase++;
					SingletonBase<AnalyticsManager>.Instance.LogFirstTimeFlow(SingletonBase<GameManager>.Instance.PlayerData.gamePhase);
					SingletonBase<FirstTimeFlowHighlighter>.Instance.ResetHighlight();

					SingletonBase<GameManager>.Instance.PlayerData.UnclaimedTickets = 3;
					SingletonBase<GameManager>.Instance.SaveGame();
				}

				// Recorded after the blocks above, so a phase they set is not treated as new on
				// the next frame.
				myGamePhase = SingletonBase<GameManager>.Instance.PlayerData.gamePhase;

			}

			yield return null;
		}
	}

	/// <summary>
	/// Grants three tickets and advances gamePhase one step; it runs from the DailyTickets
	/// animation callback, after the button's show-up animation event.
	/// </summary>
	void DelayedTicketGiving()
	{
		SingletonBase<GameManager>.Instance.PlayerData.UnclaimedTickets = 3;
		SingletonBase<GameManager>.Instance.PlayerData.gamePhase++;
		SingletonBase<GameManager>.Instance.SaveGame();
	}
	

	public void OnClickSuperSoccer()
	{
		MenuHandlerScript.TransitionToNextScreen(Menus.SuperSoccerMenu);
	}
}
