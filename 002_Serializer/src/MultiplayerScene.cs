using System;

/// <summary>
/// The round-start countdown of a LAN match (3, 2, 1, 0 for "go", -1 when it is over), which the
/// HUD shows; the match scene counts it while the round waits.
/// </summary>
public static class MultiplayerScene
{
    public static event Action<int> CountdownTick = delegate { };

    public static void RaiseCountdownTick(int secondsLeft)
    {
        CountdownTick(secondsLeft);
    }
}
