using UnityEngine;

/// <summary>
/// Base of the "Menu" scene's screens. The MenuHandler above the screen shows and hides it and
/// tells it before and after it enters or exits; EnterDir and ExitDir (Utils.Dirs) are the
/// directions it slides in and out.
/// </summary>
public class MenuScreenBase : MonoBehaviour, IMenuScreen
{
	public int EnterDir = (int)Utils.Dirs.UP;
	public int ExitDir = (int)Utils.Dirs.UP;

	protected GameManager _gman;
	private MenuHandler _menuHandlerScript;

	public MenuHandler MenuHandlerScript
	{
		get
		{
			if (_menuHandlerScript == null)
				_menuHandlerScript = GetComponentInParent<MenuHandler>();
			return _menuHandlerScript;
		}
	}

	protected virtual void Awake()
	{
		_gman = SingletonBase<GameManager>.Instance;
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void Update()
	{
	}

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public virtual void TransitionToNextScreen(Utils.Menus toMenu)
	{
		MenuHandlerScript.TransitionToNextScreen(toMenu);
	}

	public virtual void TransitionToPreviousScreen()
	{
		MenuHandlerScript.TransitionToPreviousScreen();
	}

	public virtual void WillEnterMenu()
	{
	}

	public virtual void WillExitMenu()
	{
	}

	public virtual void DidEnterMenu()
	{
	}

	public virtual void DidExitMenu()
	{
	}
}
