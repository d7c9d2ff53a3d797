/*
 * Enumerations the game's code shares: menu screens, sports, game modes, scenes, currencies, ad
 * rewards and level settings. Most count from zero in declaration order, so the first member is
 * the default of an unset field.
 */
namespace Utils
{
	/// <summary>
	/// Null is 0, so a Menus field that was never set reads as Null rather than as a real screen.
	/// </summary>
	public enum Menus { Null, Main, CarSelection, Casino, CharacterUpgrade, GameModesMenu, IAPShop, MissionMenu, ModeSelection2P, NewProgressionMenu, Settings, SuperSoccerMenu }

	public enum SportsType { Football, Basketball, Volleyball, AmericanFootball, Icehockey, Golf, MotorSports }

	public enum GameMode { Football, FootballKoth, Koth, Multiplayer, Tournament }

	/// <summary>The first-time flow, in the order the player goes through it (PlayerData.gamePhase).</summary>
	public enum Phases { GiveFirstTickets = 1, DailyTickets, CarPurchase, AMFBlock, WaitComplete, ShowMissions, Complete }

	public enum LevelTheme { Random, Football, Basketball, StreetBasketball, AmericanFootball, Icehockey, Golf, MotorSports }

	public enum ItemType { Car, Helmet, Level }

	public enum UnlockedBy { NotForSale, Achievement, SlotMachine }

	public enum SpecialEventType { Default }

	public enum Popups { Info, DirectBuy, OutOfCoins, TextWithCoinShowerPopup, WinPopup }

	public enum Scenes { Main, Menu }

	public enum Currency { Coins, Keys }

	public enum AdRewardType { Booster, Card, LastChance, Spin }

	public enum Dirs { UP, DOWN }

	public enum Orientation { Horizontal }

	public enum SuddenDeathType { Asteroids, Cows, Spikes, StaticWater, Volcano, Water }

	/// <summary>
	/// It has no members, so a value of this type can only come from a cast, and its default is 0.
	/// </summary>
	public enum LevelType { }

	public enum GroundType { }

	public enum LevelMirroringType { }

	public enum LevelCameraPosition { }
}
