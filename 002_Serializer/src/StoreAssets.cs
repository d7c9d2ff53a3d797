using System.Collections.Generic;

/// <summary>
/// The store's fixed prices. CHARACTERPRIZES holds the coin price of each character sold for
/// coins, by car id; a car missing from it is not sold for coins (the fox is a store purchase).
/// </summary>
public static class StoreAssets
{
	public const int CHARACTER_PRICE = 500;

	public static readonly Dictionary<int, int> CHARACTERPRIZES = new Dictionary<int, int>
	{
		{ (int)CarID.motocross2, CHARACTER_PRICE },
		{ (int)CarID.sportscar, CHARACTER_PRICE },
		{ (int)CarID.monster, CHARACTER_PRICE },
		{ (int)CarID.offroad_sheriff, CHARACTER_PRICE },
		{ (int)CarID.formula, CHARACTER_PRICE },
		{ (int)CarID.tank, CHARACTER_PRICE },
		{ (int)CarID.quadknight, CHARACTER_PRICE },
		{ (int)CarID.hockeyguy, CHARACTER_PRICE },
		{ (int)CarID.rhino, CHARACTER_PRICE },
		{ (int)CarID.soccerplayer, CHARACTER_PRICE },
		{ (int)CarID.tiger, CHARACTER_PRICE },
		{ (int)CarID.basketballplayer, CHARACTER_PRICE },
		{ (int)CarID.dragster, CHARACTER_PRICE }
	};
}
