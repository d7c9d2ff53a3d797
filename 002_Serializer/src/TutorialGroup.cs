/// <summary>
/// The group a tutorial step belongs to; analytics report it as a number.
/// </summary>
public enum TutorialGroup
{
	Default
}
