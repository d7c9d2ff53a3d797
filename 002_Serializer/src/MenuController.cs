/*
 * Coordinates the menu. It loads each menu screen scene and each menu component scene additively,
 * and the loaded MenuScreen and MenuComponent objects register back through static events.
 * Registered screens are kept by their MenuScreenID; the default screen opens as soon as it
 * registers and the rest are hidden immediately. A screen switch closes the current screen fully
 * before opening the next, and can be triggered by a "MenuTransition" event carrying a screen ID
 * string or by number-key shortcuts. Subscriptions are made in OnEnable and dropped in OnDisable,
 * which also forgets the registered screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour, ILorvaRelObserver {

    [Header("Data")]
    [SerializeField] private string[] _menuScreens = null;
    [SerializeField] private string _defaultMenu;

    [Header("Menu Components")]
    [SerializeField] private string[] _menuComponents = null;
    private Dictionary<string, MenuScreen> _availableMenuScreens;

    
    [Header("Debug")]
    [SerializeField] private MenuScreen _currentMenuScreen = null;
    [SerializeField] private List<MenuComponent> _availableMenuComponents = null;

    void OnEnable()
    {
        if(_availableMenuScreens == null)
        {
            // Created once and reused, with capacity only as a size hint; it exists before Start
            // loads the scenes, because screens register into it.
            _availableMenuScreens = new Dictionary<string, MenuScreen>(_menuScreens.Length);
        }
        SubscribeToMenuScreenEvents(true);
        SubscribeToMenuComponentEvents(true);
        SubscribeToLorvaRels(true);
    }

    void OnDisable()
    {
        _availableMenuScreens.Clear();
        SubscribeToMenuScreenEvents(false);
        SubscribeToMenuComponentEvents(false);
        SubscribeToLorvaRels(false);
    }
    
    void Start ()
    {
        LoadMenuScreens();       
        LoadMenuComponents();
    }

    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
            ShowMenuScreen("TournamentMenu");
        }

        if(Input.GetKeyDown(KeyCode.Alpha2))
        {
            ShowMenuScreen("MainMenu");
        }

        if(Input.GetKeyDown(KeyCode.Alpha3))
        {
            ShowMenuScreen("MatchUp");
        }

        if(Input.GetKeyDown(KeyCode.Alpha8))
        {
            ShowMenuComponents();
        }

        if(Input.GetKeyDown(KeyCode.Alpha9))
        {
            HideMenuComponents();
        }

        SingletonBase<MessageManager>.Instance.CheckNotices();
    }

    #region Subscriptions
    private void SubscribeToMenuScreenEvents(bool subscribe)
    {
        // Removing first keeps repeated calls from attaching the same listener twice; removing a
        // handler that isn't attached does nothing.
        MenuScreen.OnMenuScreenAvailable -= OnMenuScreenAvailableListener;
        MenuScreen.OnMenuScreenUnAvailable -= OnMenuScreenUnAvailableListener;

        if(subscribe)
        {
            MenuScreen.OnMenuScreenAvailable += OnMenuScreenAvailableListener;
            MenuScreen.OnMenuScreenUnAvailable += OnMenuScreenUnAvailableListener;
        }
    }


    private void SubscribeToMenuComponentEvents(bool subscribe)
    {
        MenuComponent.OnMenuComponentAvailable -= OnMenuComponentAvailableListener;

        if(subscribe)
        {
            MenuComponent.OnMenuComponentAvailable += OnMenuComponentAvailableListener;
        }
    }

    private void SubscribeToLorvaRels(bool subscribe)
    {
        if(subscribe)
        {
            LorvaRelManager<DDSportsEventManager>.AddObserver(this, "MenuTransition");
        }
        else
        {
            LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, "MenuTransition");
        }
    }
    #endregion

    #region EventListeners
    private void OnMenuScreenAvailableListener(MenuScreen menuScreen)
    {
        string key = menuScreen.MenuScreenID;

        // A duplicate ID is logged and ignored, so the first screen registered under a key stays.
        if(!_availableMenuScreens.ContainsKey(key))
        {
            _availableMenuScreens.Add(key, menuScreen);

            if(key == _defaultMenu)
            {
                ShowMenuScreen(key);
            }
            else
            {
                // Non-default screens are hidden without animation as they register.
                HideMenuScreenWithoutAnimating(key);
            }
        }
        else
        {
            Debug.LogError("available menus already contains a key for " + menuScreen.MenuScreenID);
        }
    }

    private void OnMenuComponentAvailableListener(MenuComponent menuComponent)
    {
        if(_availableMenuComponents == null)
        {
            // Created on demand if the list is null when the first component registers.
            _availableMenuComponents = new List<MenuComponent>();
        }

        _availableMenuComponents.Add(menuComponent);
        // Every component is shown with its animation as soon as it registers.
        menuComponent.ShowMenuComponent();
    }

    private void OnMenuScreenUnAvailableListener(MenuScreen menuScreen)
    {
        if(_availableMenuScreens.ContainsKey(menuScreen.MenuScreenID))
        {
            // Once removed, the screen can no longer be reached through ShowMenuScreen.
            _availableMenuScreens.Remove(menuScreen.MenuScreenID);
        }
    }
    #endregion

    private void LoadMenuComponents()
    {
        for(int i = 0; i < _menuComponents.Length; ++i)
        {
            SceneManager.LoadScene(_menuComponents[i], LoadSceneMode.Additive);
        }
    }

    private void LoadMenuScreens()
    {
        for(int i = 0; i < _menuScreens.Length; ++i)
        {
            // Only the default screen uses LoadScene; the others load asynchronously, and each
            // registers through OnMenuScreenAvailable when its scene starts.
            if(_menuScreens[i] != _defaultMenu)
                SceneManager.LoadSceneAsync(_menuScreens[i], LoadSceneMode.Additive);
            else
                SceneManager.LoadScene(_menuScreens[i], LoadSceneMode.Additive);
        }
    }

    private void ShowMenuComponents()
    {
        // Affects only components registered so far, and requires the list to exist, which it does
        // after the first registration.
        for(int i = 0; i < _availableMenuComponents.Count; ++i)
        {
            _availableMenuComponents[i].ShowMenuComponent();
        }
    }
    
    private void HideMenuComponents()
    {
        for(int i = 0; i < _availableMenuComponents.Count; ++i)
        {
            _availableMenuComponents[i].HideMenuComponent();
        }
    }

    private void ShowMenuScreen(string menuScreenID)
    {
        if(_availableMenuScreens.ContainsKey(menuScreenID))
        {
            // Unknown IDs are logged rather than thrown, so a bad MenuTransition payload only
            // produces an error message.
            StartCoroutine(SwitchMenuScreenRoutine(_availableMenuScreens[menuScreenID]));
        }
        else
        {
            Debug.LogError("couldn't load menu screen with id " + menuScreenID);
        }
    }

    private void ShowMenuScreenWithoutAnimating(string menuScreenID)
    {
        if(_availableMenuScreens.ContainsKey(menuScreenID))
        {
            _availableMenuScreens[menuScreenID].ShowMenuScreen();
        }
    }

    private void HideMenuScreen(string menuScreenID)
    {
        StartCoroutine(CloseMenuScreenRoutine());
    }

    private void HideMenuScreenWithoutAnimating(string menuScreenID)
    {
        if(_availableMenuScreens.ContainsKey(menuScreenID))
        {
            _availableMenuScreens[menuScreenID].HideMenuScreen();
        }
    }
    
    /// <summary>
    /// Example: going from MainMenu to MatchUp, MainMenu's close routine runs to completion before
    /// MatchUp becomes current and opens; with no current screen the close step is skipped.
    /// Choosing the screen that is already current closes it and opens it again.
    /// </summary>
    private IEnumerator SwitchMenuScreenRoutine(MenuScreen nextMenuScreen)
    {
        if(_currentMenuScreen != null)
        {
            yield return StartCoroutine(_currentMenuScreen.GetCloseMenuScreenRoutine());
        }

        _currentMenuScreen = nextMenuScreen;
        yield return StartCoroutine(_currentMenuScreen.GetOpenMenuScreenRoutine());
    }

    private IEnumerator CloseMenuScreenRoutine()
    {
        if(_currentMenuScreen != null)
        {
            yield return StartCoroutine(_currentMenuScreen.GetCloseMenuScreenRoutine());
        }

        // Cleared after the close finishes, so a later switch skips the close step.
        _currentMenuScreen = null;
    }
#region ILorvaRelObserver
    public void EventHappened(LorvaRel se)
    {
        if(se.EventName == "MenuTransition")
        {
            // The payload is cast directly, so a MenuTransition event must carry a string screen
            // ID.
            string menuScreen = (string)se.EventObject;
            ShowMenuScreen(menuScreen);
        }
    }

    public string ObserverId()
    {
        return "MenuController";
    }
    #endregion
}
