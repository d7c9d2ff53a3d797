/// <summary>
/// Event list used for menu transitioning
/// </summary>
public enum DDMenuTransitionEvents
{
    /// <summary>
    /// Load and unload steps come as start and done pairs.
    /// </summary>
    StartLoadingMenu,
    MenuLoaded,
    StartUnloadMenu,
    MenuUnloaded,
    ScreenTransitionStarted,
    ScreenTransitionEnded
}
