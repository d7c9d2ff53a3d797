/// <summary>
/// The steps of the sidebar's onboarding, in the order the player takes them, kept as
/// PlayerData.gamePhase: the sidebar unlocks and highlights its buttons by them.
/// </summary>
public static class OnboardingManager
{
	public enum OnboardingPhase
	{
		OnboardingComplete,
		LickTallyMan,
		PressUpgradeButton,
		PressUpgrade,
		ConfirmUpgrade,
		UpgradeFinished,
		PressedDeclanArrow
	}
}
