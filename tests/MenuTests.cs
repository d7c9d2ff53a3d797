/*
 * Each test starts a fresh world, builds only the objects one menu part needs, activates them,
 * runs enough frames for transitions or animations to finish and then checks which objects are
 * active, current or shown. DialogManager queues a dialog asked for while another shows and
 * destroys each one it closes. The older MenuHandler with its slides and popups, MenuController
 * with scene-based screens and MenuManager with its back stack are exercised separately. The last
 * tests go through GameManager and AudioManager singletons, and the music test carries its check
 * across a PlayerLoop.Quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Menus, dialogs and settings, driven as the scenes would wire them: serialized fields are set as
// the editor sets them, before the objects wake.
public class MenuTests
{
    /// <summary>
    /// The extra components go on first and T last, all while inactive, so T's wake-up waits for
    /// SetActive(true) and finds the others in place.
    /// </summary>
    static T Inactive<T>(string name, params System.Type[] components) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (var c in components) go.AddComponent(c);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The OkDialog prefab gets a Message Text child and becomes the manager's only dialog, set
    /// while the manager is inactive.
    /// </summary>
    static DialogManager DialogManagerWithOkDialog()
    {
        OkDialog prefab = Inactive<OkDialog>("OkDialogPrefab");
        new GameObject("Message", typeof(Text)).transform.SetParent(prefab.transform);
        prefab.gameObject.SetActive(true);
        DialogManager manager = Inactive<DialogManager>("DialogManager");
        World.Set(manager, "_dialogs", new Dialog[] { prefab });
        manager.gameObject.SetActive(true);
        return manager;
    }

    [Fact]
    public void ADialogAskedForWhileAnotherShowsOpensWhenTheFirstCloses()
    {
        World.NewRun();
        DialogManager manager = DialogManagerWithOkDialog();

        // Both dialogs are asked for before any frame runs, so the second must wait behind the
        // first.
        OkDialog first = manager.GetDialog<OkDialog>();
        first.Show("first");
        OkDialog second = manager.GetDialog<OkDialog>();
        second.Show("second");
        World.Frames(2);

        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);
        // The waiting dialog already holds its text while hidden.
        Assert.Equal("second", second.GetComponentInChildren<Text>(true).text);

        // Closing destroys the shown dialog, which Unity's == null then reports, and opens the
        // waiting one.
        manager.CloseDialog();
        World.Frames(2);

        Assert.True(first == null);
        Assert.True(second.gameObject.activeSelf);
        Assert.True(manager.IsShowingDialog);

        manager.CloseDialog();
        World.Frames(2);

        Assert.True(second == null);
        Assert.False(manager.IsShowingDialog);
    }

    static MenuScreenBase Screen(Transform handler, string name)
    {
        var screen = new GameObject(name).AddComponent<MenuScreenBase>();
        screen.transform.SetParent(handler);
        return screen;
    }

    // The "Menu" scene's host with a main, a settings and a shop screen.
    static MenuHandler MenuScene(out GameObject[] menus)
    {
        var handlerObject = new GameObject("MenuHandler");
        handlerObject.SetActive(false);
        MenuHandler handler = handlerObject.AddComponent<MenuHandler>();
        // Sized to the enum's count, and slots for screens not built here stay null.
        menus = new GameObject[System.Enum.GetValues(typeof(Utils.Menus)).Length];
        menus[(int)Utils.Menus.Main] = Screen(handlerObject.transform, "Main").gameObject;
        menus[(int)Utils.Menus.Settings] = Screen(handlerObject.transform, "Settings").gameObject;
        menus[(int)Utils.Menus.IAPShop] = Screen(handlerObject.transform, "Shop").gameObject;
        World.Set(handler, "_menus", menus);
        return handler;
    }

    [Fact]
    public void TheLegacyMenuGoesToTheNextScreenAndBackAndIgnoresClicksWhileSliding()
    {
        World.NewRun();
        GameObject[] menus;
        MenuHandler handler = MenuScene(out menus);
        handler.gameObject.SetActive(true);
        World.Frames(2);

        Assert.Same(menus[(int)Utils.Menus.Main], handler.GetCurrentMenu());
        Assert.False(menus[(int)Utils.Menus.Settings].activeSelf);

        // The second request arrives mid-slide and is ignored, so after 60 frames Settings is
        // current and the shop never opens.
        handler.TransitionToNextScreen(Utils.Menus.Settings);
        handler.TransitionToNextScreen(Utils.Menus.IAPShop);
        Assert.False(handler.IsAnimationFinished());
        World.Frames(60);

        Assert.True(handler.IsAnimationFinished());
        Assert.Same(menus[(int)Utils.Menus.Settings], handler.GetCurrentMenu());
        Assert.True(menus[(int)Utils.Menus.Settings].activeSelf);
        Assert.False(menus[(int)Utils.Menus.Main].activeSelf);
        Assert.False(menus[(int)Utils.Menus.IAPShop].activeSelf);

        // Going back makes Main current again at local position zero and hides Settings.
        handler.TransitionToPreviousScreen();
        World.Frames(60);

        Assert.Same(menus[(int)Utils.Menus.Main], handler.GetCurrentMenu());
        Assert.True(menus[(int)Utils.Menus.Main].activeSelf);
        Assert.Equal(Vector3.zero, menus[(int)Utils.Menus.Main].transform.localPosition);
        Assert.False(menus[(int)Utils.Menus.Settings].activeSelf);
    }

    [Fact]
    public void APopupShowsOverTheOthersAndHidesThemUnlessToldToKeepThem()
    {
        World.NewRun();
        GameObject[] menus;
        MenuHandler handler = MenuScene(out menus);
        var popups = new Popup[3];
        for (int i = 0; i < popups.Length; i++)
        {
            // Going by the assertions, popups 0, 1 and 2 are Info, DirectBuy and OutOfCoins.
            popups[i] = Inactive<Popup>("Popup" + i, typeof(RectTransform));
            popups[i].transform.SetParent(handler.transform);
        }
        World.Set(handler, "_popups", popups);
        handler.gameObject.SetActive(true);
        World.Frames(1);

        // Each popup is initialised before it is shown.
        foreach (Popup popup in popups) popup.Init("title");
        handler.ShowPopup(handler.GetPopup(Utils.Popups.Info));
        World.Frames(1);
        handler.ShowPopup(handler.GetPopup(Utils.Popups.DirectBuy));
        World.Frames(1);
        // Info was hidden when DirectBuy opened without the flag. Passing true keeps DirectBuy
        // shown, and the newest popup gets the higher Canvas sorting order.
        handler.ShowPopup(handler.GetPopup(Utils.Popups.OutOfCoins), true);
        World.Frames(1);

        Assert.False(popups[0].gameObject.activeSelf);
        Assert.True(popups[1].gameObject.activeSelf);
        Assert.True(popups[2].gameObject.activeSelf);
        Assert.True(popups[2].GetComponent<Canvas>().sortingOrder > popups[1].GetComponent<Canvas>().sortingOrder);
    }

    // The screen of a loaded scene, as the scene would hold it: the screen's id is its scene's name.
    static GameObject MenuScreenIn(string sceneName)
    {
        // New GameObjects go into the active scene, so this places the screen inside the named
        // scene.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName));
        var screenObject = new GameObject(sceneName);
        screenObject.SetActive(false);
        MenuScreen screen = screenObject.AddComponent<MenuScreen>();
        var element = new GameObject("Element", typeof(MenuScreenElement));
        element.transform.SetParent(screenObject.transform);
        World.Set(screen, "_menuScreenElements", new[] { element.GetComponent<MenuScreenElement>() });
        screenObject.SetActive(true);
        // The element is returned because its active state is what the tests read.
        return element;
    }

    [Fact]
    public void TheMenuSwitchesScreensOnAMenuTransitionEvent()
    {
        World.NewRun();
        var controllerObject = new GameObject("MenuController");
        controllerObject.SetActive(false);
        MenuController controller = controllerObject.AddComponent<MenuController>();
        // Empty screen and component lists, with MainMenu as the default.
        World.Set(controller, "_menuScreens", new string[0]);
        World.Set(controller, "_menuComponents", new string[0]);
        World.Set(controller, "_defaultMenu", "MainMenu");
        controllerObject.SetActive(true);
        // Additive loads take effect on a later frame, so the screens are built only after a frame
        // has run.
        SceneManager.LoadScene("MainMenu", LoadSceneMode.Additive);
        SceneManager.LoadScene("TournamentMenu", LoadSceneMode.Additive);
        World.Frames(1);
        GameObject main = MenuScreenIn("MainMenu");
        GameObject tournament = MenuScreenIn("TournamentMenu");
        World.Frames(3);

        Assert.True(main.activeSelf);
        Assert.False(tournament.activeSelf);

        // The event's argument names the scene whose screen should show.
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent("MenuTransition", "TournamentMenu");
        World.Frames(3);

        Assert.True(tournament.activeSelf);
        Assert.False(main.activeSelf);
    }

    [Fact]
    public void TheMenuManagerShowsOneMenuAtATimeAndBackReopensTheOneBefore()
    {
        World.NewRun();
        MenuManager manager = MenuManager.Instance;
        World.Set(manager, "_menus", new Menu[] { new GameObject("IapShopMenu").AddComponent<IapShopMenu>(), new GameObject("PrizeMachineMenu").AddComponent<PrizeMachineMenu>() });
        // World.Run drives the manager's Init to its end before any menu is fetched.
        World.Run(manager.Init());
        IapShopMenu shop = manager.GetMenu<IapShopMenu>();
        PrizeMachineMenu prizes = manager.GetMenu<PrizeMachineMenu>();

        // Showing a second menu hides the first, and Back reopens the one before.
        manager.ShowMenu(shop);
        manager.ShowMenu(prizes);
        World.Frames(2);
        Assert.False(shop.gameObject.activeSelf);
        Assert.True(prizes.gameObject.activeSelf);

        manager.Back();
        World.Frames(2);
        Assert.True(shop.gameObject.activeSelf);
        Assert.False(prizes.gameObject.activeSelf);
    }

    // The main menu's sports card: its icon, its frame (whose sprite is 80 pixels high at the usual
    // 100 pixels a unit), its highlight and its far-off-unlock image.
    [Fact]
    public void ACardLeftByTheCarouselShrinksToItsFramesHeight()
    {
        World.NewRun();
        CardCarouselItem card = Inactive<CardCarouselItem>("Card", typeof(RectTransform));
        var images = new System.Collections.Generic.List<Image>();
        for (int i = 0; i < 4; i++) images.Add(new GameObject("Image" + i, typeof(RectTransform), typeof(Image)).GetComponent<Image>());
        // Image 1 is the frame, with a 120 by 80 sprite rect.
        images[1].sprite = Sprite.Create(null, new Rect(0, 0, 120, 80), Vector2.zero, 100f);
        World.Set(card, "Images", images);
        card.gameObject.SetActive(true);
        card.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 110);

        // The card starts 110 high and, after 60 frames of shrinking, ends at the frame's 80,
        // checked to 3 decimal places.
        card.Shorten();
        World.Frames(60);

        Assert.Equal(80f, card.GetComponent<RectTransform>().sizeDelta.y, 3);
    }

    [Fact]
    public void TheFacebookLikeAndLinksOpenThePageInTheBrowserAndTheLikePaysOnce()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(5);
        MainMenu2 menu = new GameObject("MainMenu").AddComponent<MainMenu2>();
        var facebookMessage = ScriptableObject.CreateInstance<BobbleheadMessage>();
        World.Set(facebookMessage, "parameterType", BobbleheadParameterType.Facebook);
        var player = GameManager.Instance.PlayerData;
        int coins = player.coins;

        // World.Log captures the log lines written during the call. Only the first like pays:
        // coins rise by the reward once and stay there through the second like.
        string log = World.Log(menu.FacebookLikeClicked);
        int paid = player.coins;
        log += World.Log(() => { menu.FacebookLikeClicked(); menu.OnClickFacebook(); NewBobbleheadManager.Instance.DoButtonStuff(facebookMessage); });

        Assert.Equal(coins + Utils.GlobalConstants.FBLikeRewardAmount, paid);
        Assert.Equal(paid, player.coins);
        Assert.True(player.fbLikeRewardReclaimed);
        // Both likes open the same page, so its open appears twice. The link and the bobblehead
        // button each open their own page.
        Assert.Equal(2, log.Split("Application.OpenURL: https://www.facebook.com/100000000000000/").Length - 1);
        Assert.Contains("Application.OpenURL: https://www.facebook.com/page/100000000000000/", log);
        Assert.Contains("Application.OpenURL: https://www.facebook.com/page/251580915244851/", log);
    }

    [Fact]
    public void TheMusicToggleMutesTheMusicAndTheChoiceHoldsInTheNextRun()
    {
        World.NewRun();
        AudioManager audio = AudioManager.Instance;
        // A button with an image and a Text label, as the settings scene wires the toggle, given
        // one frame to start.
        var toggleObject = new GameObject("MusicToggle", typeof(Button), typeof(Image));
        new GameObject("Label", typeof(Text)).transform.SetParent(toggleObject.transform);
        toggleObject.AddComponent<SettingsToggleButton>();
        World.Frames(1);

        // A click mutes the first AudioSource, the music, and leaves the second unmuted.
        toggleObject.GetComponent<Button>().onClick.Invoke();

        Assert.True(audio.GetComponents<AudioSource>()[0].mute);
        Assert.False(audio.GetComponents<AudioSource>()[1].mute);
        PlayerLoop.Quit();

        // After the quit, a new AudioManager is made and it starts muted, so the choice was kept
        // across runs.
        AudioManager next = AudioManager.Instance;
        Assert.NotSame(audio, next);
        Assert.True(next.GetComponents<AudioSource>()[0].mute);
        Assert.False(next.GetComponents<AudioSource>()[1].mute);
    }
}
