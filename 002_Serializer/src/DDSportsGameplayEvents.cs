/// <summary>
/// Gameplay enum: three movement inputs, then paired P1/P2 members that reset, enable or disable
/// jump, super shot and goal.
/// </summary>
public enum DDSportsGameplayEvents
{
    MoveRight,
    MoveLeft,
    Jump,
    ResetPowerShotP1,
    ResetPowerShotP2,
    ResetJumpP1,
    ResetJumpP2,
    EnableJumpP1,
    EnableJumpP2,
    DisableJumpP1,
    DisableJumpP2,
    EnableSuperShotP1,
    EnableSuperShotP2,
    DisableSuperShotP1,
    DisableSuperShotP2,
    EnableGoalForPlayer1,
    EnableGoalForPlayer2,
    DisableGoalForPlayer1,
    DisableGoalForPlayer2
}
