/// <summary>
/// Holds per-match settings: each car's id, AI flag, player, outfit, and the level.
/// </summary>
public class MatchSettingsObject
{
	public int Car1Id;
	public int Car2Id;

	public bool Car1AIOn;
	public bool Car2AIOn;

	public int Car1Player;
	public int Car2Player;

	public SportsCustomOutfit P1Outfit;
	public SportsCustomOutfit P2Outfit;

	public LevelData LevelData;
}
