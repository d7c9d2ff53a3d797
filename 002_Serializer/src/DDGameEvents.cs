/// <summary>
/// Enum of three game events, pause, unpause and exit, numbered 0 to 2.
/// </summary>
public enum  DDGameEvents
{
    PauseGame,
    UnpauseGame,
    ExitGame,
}
