using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host of the "Menu" scene's screens: one screen shows at a time, a transition slides the
/// current one out and the next one in, and the screens passed through are kept so the back
/// button can return along them. Popups show over the screens.
/// </summary>
public class MenuHandler : MonoBehaviour
{
	/// <summary>The screens, each at the index of its Utils.Menus value; the unused ones empty.</summary>
	[Header("Menus, use same order as Menu Enums!")]
	[SerializeField]
	private GameObject[] _menus = new GameObject[0];

	/// <summary>The popups, each at the index of its Utils.Popups value.</summary>
	[Header("Popups, use same order as Popup Enums!")]
	[SerializeField]
	private Popup[] _popups = new Popup[0];

	public GameObject Sidebar;

	/// <summary>Shown over the main menu when a daily reward is due.</summary>
	[SerializeField]
	private DailyRewardPopup _dailyRewardPopup;

	[SerializeField]
	private float _transitionTime = 0.3f;
	/// <summary>How far a screen slides when it enters or exits.</summary>
	[SerializeField]
	private float _transitionDistance = 1080f;

	private Utils.Menus _currentMenu = Utils.Menus.Null;
	private Stack<Utils.Menus> _previousMenus = new Stack<Utils.Menus>();
	private List<PopupBase> _shownPopups = new List<PopupBase>();
	private bool _animating;

	/// <summary>
	/// Opens the menus GameManager asks for (the main menu when it asks for none), shows the daily
	/// reward over the main menu when one is due, and readies the navigation bar.
	/// </summary>
	private IEnumerator Start()
	{
		GameManager gameManager = SingletonBase<GameManager>.Instance;
		List<Utils.Menus> initialMenus = new List<Utils.Menus>(gameManager.initialMenuOrder);
		if (initialMenus.Count == 0)
		{
			initialMenus.Add(Utils.Menus.Main);
		}
		gameManager.initialMenuOrder.Clear();

		for (int i = 0; i < _menus.Length; i++)
		{
			if (_menus[i] != null)
			{
				_menus[i].SetActive(false);
			}
		}
		for (int i = 0; i < initialMenus.Count - 1; i++)
		{
			_previousMenus.Push(initialMenus[i]);
		}
		_currentMenu = initialMenus[initialMenus.Count - 1];
		MenuScreenBase screen = GetScreen(_currentMenu);
		screen.Show();
		screen.WillEnterMenu();
		screen.DidEnterMenu();
		if (_currentMenu == Utils.Menus.Main)
		{
			DailyRewardPopup dailyRewardPopup = gameManager.PlayerData.DailyReward.TryGetDailyRewardPopup(_dailyRewardPopup);
			if (dailyRewardPopup != null)
			{
				ShowPopup(dailyRewardPopup);
			}
		}

		NavigationBarScript navigationBar = GetComponentInChildren<NavigationBarScript>(true);
		if (navigationBar != null)
		{
			yield return StartCoroutine(navigationBar.Init());
		}
	}

	public GameObject GetMenu(Utils.Menus menu)
	{
		return _menus[(int)menu];
	}

	public GameObject GetCurrentMenu()
	{
		return GetMenu(_currentMenu);
	}

	public bool IsAnimationFinished()
	{
		return !_animating;
	}

	/// <summary>No transition runs, and the menu is another one that this scene has.</summary>
	public bool canTransitionToNextScreen(Utils.Menus menu)
	{
		return !_animating && menu != _currentMenu && (int)menu < _menus.Length && _menus[(int)menu] != null;
	}

	public void TransitionToNextScreen(Utils.Menus menu)
	{
		if (!canTransitionToNextScreen(menu))
		{
			return;
		}
		_previousMenus.Push(_currentMenu);
		StartCoroutine(TransitionRoutine(menu));
	}

	/// <summary>Back to the screen the current one was entered from; on the first screen, nothing.</summary>
	public void TransitionToPreviousScreen()
	{
		if (_animating || _previousMenus.Count == 0)
		{
			return;
		}
		StartCoroutine(TransitionRoutine(_previousMenus.Pop()));
	}

	/// <summary>
	/// The current screen slides out in its ExitDir while the next slides in along its EnterDir;
	/// each is told before and after.
	/// </summary>
	private IEnumerator TransitionRoutine(Utils.Menus menu)
	{
		_animating = true;
		MenuScreenBase current = GetScreen(_currentMenu);
		MenuScreenBase next = GetScreen(menu);
		_currentMenu = menu;

		current.WillExitMenu();
		next.Show();
		next.WillEnterMenu();

		Vector3 currentStart = current.transform.localPosition;
		Vector3 nextEnd = next.transform.localPosition;
		Vector3 currentEnd = currentStart + Offset(current.ExitDir);
		Vector3 nextStart = nextEnd - Offset(next.EnterDir);
		for (float time = 0f; time < _transitionTime; time += Time.deltaTime)
		{
			float t = time / _transitionTime;
			current.transform.localPosition = currentStart + (currentEnd - currentStart) * t;
			next.transform.localPosition = nextStart + (nextEnd - nextStart) * t;
			yield return null;
		}
		next.transform.localPosition = nextEnd;
		current.Hide();
		current.transform.localPosition = currentStart;

		current.DidExitMenu();
		next.DidEnterMenu();
		_animating = false;
	}

	private Vector3 Offset(int dir)
	{
		return new Vector3(0f, dir == (int)Utils.Dirs.DOWN ? -_transitionDistance : _transitionDistance, 0f);
	}

	private MenuScreenBase GetScreen(Utils.Menus menu)
	{
		return GetMenu(menu).GetComponent<MenuScreenBase>();
	}

	public Popup GetPopup(Utils.Popups popup)
	{
		return _popups[(int)popup];
	}

	/// <summary>
	/// Shows the popup above the others; unless asked to keep them, the popups already shown are
	/// hidden first.
	/// </summary>
	public void ShowPopup(PopupBase popup, bool keepOtherPopups = false)
	{
		if (!keepOtherPopups)
		{
			for (int i = _shownPopups.Count - 1; i >= 0; i--)
			{
				_shownPopups[i].Hide();
			}
		}
		_shownPopups.Remove(popup);
		popup.SetSortingOrder(_shownPopups.Count + 1);
		_shownPopups.Add(popup);
		popup.gameObject.SetActive(true);
	}

	public void PopupDismissed(PopupBase popup)
	{
		_shownPopups.Remove(popup);
	}
}
