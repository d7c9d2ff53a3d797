/*
 * Drives the sidebar of menu buttons: which button looks selected, which menu a click opens, and
 * which buttons are enabled at each onboarding phase. Update compares the player's game phase with
 * the cached one each frame and reapplies the button rules only when it changes. A click checks
 * with MenuHandlerScript whether the transition is allowed, sets the enter and exit directions on
 * both menus, moves the highlight from the old button to the new one and then starts the
 * transition. SelectedObjectMenu is shared state: it is both the index into the sprite arrays and
 * the menu SetDirs treats as the origin, so the order of calls in OnClick matters.
 */
using UnityEngine;
using UnityEngine.UI;

public class SidebarScript : MenuScreenBase
{
	public GameObject Button1PSide;
	public GameObject SettingsButton;
	public GameObject UpgradeButton;
	public GameObject CasinoButton;
	public GameObject MissionButton;
	public GameObject TutorialPopUpUpgrade;
	public GameObject TutorialPopUpCasino;
	public GameObject TutorialPopUpStart;
	public GameObject TutorialPopUpMission;

	/// <summary>
	/// Both sprite arrays are indexed by the integer value of Utils.Menus, so each needs an entry
	/// at every menu value that has a sidebar button.
	/// </summary>
	[Header("Button Sprites, use same order as Menu Enums!")]
	public Sprite[] ButtonSelectedSprites;

	public Sprite[] ButtonUnselectedSprites;

	/// <summary>
	/// Last menu passed to SelectButton; ResetSelected reads it as a sprite index before setting it
	/// to Null.
	/// </summary>
	private Utils.Menus SelectedObjectMenu;	
	private GameObject SelectedObject;

	/// <summary>
	/// Written by SetDirs from the origin and destination menus.
	/// </summary>
	private int exitDir;
	private int enterDir;

	/// <summary>
	/// Cached phase that Update compares against to detect a change.
	/// </summary>
	private int currentOnBoarding;

	void Update()
	{
		base.Update();

		// Reapplying only on change avoids rewriting interactable states and restarting pulses
		// every frame.
		if (currentOnBoarding != GameManager.Instance.PlayerData.gamePhase)
		{
			UpdateOnBoarding();
		}
	}

	private void Start()
	{
		base.Start();
		UpdateOnBoarding();

		Button1PSide.SetActive(true);
		SettingsButton.SetActive(true);
		UpgradeButton.SetActive(true);
		CasinoButton.SetActive(true);

		string deviceModel = SystemInfo.deviceModel;

		// Shifts the parent 10 units right on x, only for these two exact device model strings.
		if(deviceModel.Equals("iPhone10,3") || deviceModel.Equals("iPhone10,6"))
        {
			Vector3 xOffset = this.transform.parent.position;
			xOffset.x += 10.0f;
			this.transform.parent.position = xOffset;
		}
	}

	public void ResetSelected()
	{
		if(SelectedObject != null)
		{
			// Uses the menu index still stored, so it must run before SelectedObjectMenu is
			// overwritten; animator State 1 is the unselected state and State 2 the selected one.
			SelectedObject.GetComponent<Image>().sprite = ButtonUnselectedSprites[(int)SelectedObjectMenu];
			SelectedObject.GetComponent<Animator>().SetInteger("State", 1);
			SelectedObjectMenu = Utils.Menus.Null;
		}
	}

	private void Select(GameObject obj)
	{
		obj.GetComponent<Animator>().SetInteger("State", 2);
		SelectedObject = obj;
		// The sprite index comes from SelectedObjectMenu, which SelectButton sets before calling
		// here.
		SelectedObject.GetComponent<Image>().sprite = ButtonSelectedSprites[(int)SelectedObjectMenu];
	}

	public void OnClick(int menuType)
	{
		if(menuType == (int)Utils.Menus.IAPShop)
		{
			// The shop sound plays on every shop click, even when the transition below is refused.
			SingletonBase<AudioManager>.Instance.FXPlayOneShot("menu_shop_button", 0.5f);
		}

		Utils.Menus newMenu = (Utils.Menus)menuType;

		// A refused transition changes nothing: selection, directions and menus stay as they were.
		if (MenuHandlerScript.canTransitionToNextScreen(newMenu))
		{
			// Runs before ResetSelected and SelectButton so the previous selection still serves as
			// the origin menu.
			SetDirs(SelectedObjectMenu, newMenu);
			if(newMenu == Utils.Menus.CharacterUpgrade)
			{
				TutorialPopUpUpgrade.SetActive(false);
			}

			GameObject currentMenu = MenuHandlerScript.GetCurrentMenu();
			GameObject newMenuObj = MenuHandlerScript.GetMenu(newMenu);

			// Both menus get UP here, whatever SetDirs computed for exitDir and enterDir.
			currentMenu.GetComponent<MenuScreenBase>().ExitDir = (int)Utils.Dirs.UP;
			newMenuObj.GetComponent<MenuScreenBase>().EnterDir = (int)Utils.Dirs.UP;
			ResetSelected();
			SelectButton(newMenu);

			MenuHandlerScript.TransitionToNextScreen(newMenu);
		}
	}

	void SetDirs(Utils.Menus menuFrom, Utils.Menus menuTo)
	{
		// First matching branch wins, so an origin of CarSelection overrides any destination.
		// Example: IAPShop to CharacterUpgrade gives exit UP, enter DOWN, while Main to
		// CharacterUpgrade gives exit DOWN, enter UP. Destinations not listed leave the previous
		// values.
		if(menuFrom == Utils.Menus.CarSelection)
		{
			//We got here because we're transitioning from the car select. so close straight away
			exitDir = (int)Utils.Dirs.UP;
			enterDir = (int)Utils.Dirs.UP;
		}
		else if(menuTo == Utils.Menus.IAPShop)
		{
			exitDir = (int)Utils.Dirs.DOWN;
			enterDir = (int)Utils.Dirs.UP;
		}
		else if(menuTo == Utils.Menus.CharacterUpgrade)
		{
			if(menuFrom == Utils.Menus.IAPShop)
			{
				exitDir = (int)Utils.Dirs.UP;
				enterDir = (int)Utils.Dirs.DOWN;
			}
			else
			{
				exitDir = (int)Utils.Dirs.DOWN;
				enterDir = (int)Utils.Dirs.UP;
			}
		}
		else if(menuTo == Utils.Menus.Main)
		{
			if(menuFrom == Utils.Menus.CharacterUpgrade || menuFrom == Utils.Menus.IAPShop)
			{
				exitDir = (int)Utils.Dirs.UP;
				enterDir = (int)Utils.Dirs.DOWN;
			}
			else
			{
				exitDir = (int)Utils.Dirs.DOWN;
				enterDir = (int)Utils.Dirs.UP;
			}
		}
		else if(menuTo == Utils.Menus.MissionMenu)
		{
			if(menuFrom == Utils.Menus.Settings)
			{
				exitDir = (int)Utils.Dirs.DOWN;
				enterDir = (int)Utils.Dirs.UP;
			}
			else
			{
				exitDir = (int)Utils.Dirs.UP;
				enterDir = (int)Utils.Dirs.DOWN;
			}
		}
		else if(menuTo == Utils.Menus.Settings)
		{
			exitDir = (int)Utils.Dirs.UP;
			enterDir = (int)Utils.Dirs.DOWN;
		}
	}

	public void SelectButton(Utils.Menus menu)
	{
		SelectedObjectMenu = menu;

		switch(menu)
		{
		case Utils.Menus.IAPShop:
			Select(CasinoButton);
			break;
		case Utils.Menus.CharacterUpgrade:
			Select(UpgradeButton);
			break;
		case Utils.Menus.Main:
			Select(Button1PSide);
			break;
		case Utils.Menus.Settings:
			Select(SettingsButton);
			break;
		case Utils.Menus.MissionMenu:
			Select(MissionButton);
			break;
		// Menus without a sidebar button clear SelectedObject but still store the menu in
		// SelectedObjectMenu.
		default:
			SelectedObject = null;
			break;
		}
	}

	public void UpdateOnBoarding()
	{
		// Caching the phase first stops Update from calling again, and highlights are cleared so
		// only the current phase's highlight remains. Every listed phase sets all five buttons;
		// the casino button is enabled only in the last listed phase and in the default case,
		// which enables everything.
		currentOnBoarding = GameManager.Instance.PlayerData.gamePhase;
		OnboardingBlackLayerV2.Instance.ResetHighlight();
		switch (currentOnBoarding)
		{
			case (int)OnboardingManager.OnboardingPhase.OnboardingComplete:
				Button1PSide.GetComponent<Button>().interactable = true;
				SettingsButton.GetComponent<Button>().interactable = false;
				UpgradeButton.GetComponent<Button>().interactable = false;
				CasinoButton.GetComponent<Button>().interactable = false;
				MissionButton.GetComponent<Button>().interactable = false;
				break;
			case (int)OnboardingManager.OnboardingPhase.LickTallyMan:
				Button1PSide.GetComponent<Button>().interactable = true;
				SettingsButton.GetComponent<Button>().interactable = true;
				UpgradeButton.GetComponent<Button>().interactable = false;
				CasinoButton.GetComponent<Button>().interactable = false;
				MissionButton.GetComponent<Button>().interactable = true;
				break;
			case (int)OnboardingManager.OnboardingPhase.PressUpgradeButton:
				Button1PSide.GetComponent<Button>().interactable = true;
				SettingsButton.GetComponent<Button>().interactable = true;
				UpgradeButton.GetComponent<Button>().interactable = true;
				CasinoButton.GetComponent<Button>().interactable = false;
				MissionButton.GetComponent<Button>().interactable = true;
				// Darkens the rest of the screen around the upgrade button and pulses it to draw
				// the player there.
				OnboardingBlackLayerV2.Instance.AddToHighlight(UpgradeButton);
				UpgradeButton.GetComponent<PulseButton>().Pulse();
				break;
			case (int)OnboardingManager.OnboardingPhase.PressUpgrade:
				Button1PSide.GetComponent<Button>().interactable = true;
				SettingsButton.GetComponent<Button>().interactable = true;
				UpgradeButton.GetComponent<Button>().interactable = true;
				CasinoButton.GetComponent<Button>().interactable = false;
				MissionButton.GetComponent<Button>().interactable = true;
				
				// In this phase the highlight and pulse go to Button1PSide, not the upgrade
				// button.
				OnboardingBlackLayerV2.Instance.AddToHighlight(Button1PSide);
				Button1PSide.GetComponent<PulseButton>().Pulse();
				break;
			case (int)OnboardingManager.OnboardingPhase.ConfirmUpgrade:
				Button1PSide.GetComponent<Button>().interactable = true;
				SettingsButton.GetComponent<Button>().interactable = true;
				UpgradeButton.GetComponent<Button>().interactable = true;
				CasinoButton.GetComponent<Button>().interactable = false;
				MissionButton.GetComponent<Button>().interactable = true;
				OnboardingBlackLayerV2.Instance.ResetHighlight();
				break;
			case (int)OnboardingManager.OnboardingPhase.UpgradeFinished:
				Button1PSide.GetComponent<Button>().interactable = true;
				SettingsButton.GetComponent<Button>().interactable = true;
				UpgradeButton.GetComponent<Button>().interactable = true;
				CasinoButton.GetComponent<Button>().interactable = false;
				MissionButton.GetComponent<Button>().interactable = true;
				break;
			case (int)OnboardingManager.OnboardingPhase.PressedDeclanArrow:
				Button1PSide.GetComponent<Button>().interactable = true;
				SettingsButton.GetComponent<Button>().interactable = true;
				UpgradeButton.GetComponent<Button>().interactable = true;
				CasinoButton.GetComponent<Button>().interactable = true;
				MissionButton.GetComponent<Button>().interactable = true;
				Button1PSide.GetComponent<PulseButton>().Pulse();
				break;
			default:
				Button1PSide.GetComponent<Button>().interactable = true;
				SettingsButton.GetComponent<Button>().interactable = true;
				UpgradeButton.GetComponent<Button>().interactable = true;
				CasinoButton.GetComponent<Button>().interactable = true;
				MissionButton.GetComponent<Button>().interactable = true;
				break;
		}
		// Deactivates all four tutorial pop-ups, the same end state as HidePopUps.
		ShowPopUps();
	}

	public void HidePopUps()
    {
		TutorialPopUpCasino.SetActive(false);
		TutorialPopUpUpgrade.SetActive(false);
		TutorialPopUpMission.SetActive(false);
		TutorialPopUpStart.SetActive(false);
	}
	public void ShowPopUps()
    {
		TutorialPopUpCasino.SetActive(false);
		TutorialPopUpUpgrade.SetActive(false);
		TutorialPopUpStart.SetActive(false);
		TutorialPopUpMission.SetActive(false);
	}
	public void ToggleSidebarInteractiveState (bool interactive)
    {
        // Disabling turns off all five buttons, while enabling reapplies the onboarding rules
        // rather than turning every button on, so phase limits still hold.
        if (interactive == false)
        {
			Button1PSide.GetComponent<Button>().interactable = false;
			SettingsButton.GetComponent<Button>().interactable = false;
			UpgradeButton.GetComponent<Button>().interactable = false;
			CasinoButton.GetComponent<Button>().interactable = false;
			MissionButton.GetComponent<Button>().interactable = false;
		}
        else
        {
			UpdateOnBoarding();
		}
    }
}
