/// <summary>
/// The Super Soccer screen of the "Menu" scene (Utils.Menus.SuperSoccerMenu). Each time the player
/// enters it, it tells its parts to refresh from the player's progress.
/// </summary>
public class SuperSoccerModeMenu : MenuScreenBase
{
	public delegate void GameModeMenuEvent();

	public event GameModeMenuEvent OnGameModeMenuEvent;

	public override void WillEnterMenu()
	{
		base.WillEnterMenu();
		if (OnGameModeMenuEvent != null)
		{
			OnGameModeMenuEvent();
		}
	}
}
