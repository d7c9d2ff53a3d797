/*
 * Gathers shared constants, interfaces and enums: reward and league amounts, PlayerPrefs key and
 * GameObject tag strings, contracts for boards, waypoints, car controllers, ad networks and menu
 * screens, and enums for purchases, levels, skins, missions, multiplayer errors and tournaments.
 * Nothing here holds state or runs logic; each top-level type is a constant holder, an interface,
 * an enum or a field-only struct. Several enums pin explicit numbers, so a value cast to or from
 * int, or stored by number, changes meaning if those numbers are edited. Enums without numbers
 * take 0, 1, 2 in declaration order.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;

/// <summary>
/// Amounts are grouped by source. Each league group runs Bronze to Superstar in the same order with
/// one constant per tier, and no group drops in value as the tier rises.
/// </summary>
public static class RewardValues
{
    public const int AD_REWARD = 40;
    public const int BASIC_WIN_REWARD = 10;
    public const int BASIC_LOSE_REWARD = 5;
    /// <summary>
    /// The AD variants outweigh the basic ones: a win gives 10 plainly or 60 with AD_WIN_REWARD,
    /// and a loss gives 5 or 45.
    /// </summary>
    public const int AD_WIN_REWARD = 60;
    public const int AD_LOSE_REWARD = 45;
    public const int AD_MEGA_REWARD = 250;

    public const int MISSION_WIN_REWARD_SMALL = 20;
    public const int MISSION_WIN_REWARD_MEDIUM = 35;
    public const int MISSION_WIN_REWARD_BIG = 60;
    /// <summary>
    /// Each AD mission amount exceeds its plain counterpart: small 20 against 70, medium 35 against
    /// 90, big 60 against 125.
    /// </summary>
    public const int MISSION_WIN_REWARD_AD_SMALL = 70;
    public const int MISSION_WIN_REWARD_AD_MEDIUM = 90;
    public const int MISSION_WIN_REWARD_AD_BIG = 125;

    public const int LEAGUE_FACEBOOK_FRIEND_REWARD_BRONZE = 15;
    public const int LEAGUE_FACEBOOK_FRIEND_REWARD_SILVER = 50;
    public const int LEAGUE_FACEBOOK_FRIEND_REWARD_GOLD = 100;
    public const int LEAGUE_FACEBOOK_FRIEND_REWARD_PLATINUM = 150;
    public const int LEAGUE_FACEBOOK_FRIEND_REWARD_DIAMOND = 250;
    public const int LEAGUE_FACEBOOK_FRIEND_REWARD_STAR = 350;
    public const int LEAGUE_FACEBOOK_FRIEND_REWARD_SUPERSTAR = 500;

    /// <summary>
    /// Bronze is 0 here and in the ticket, upgrade and both chance groups, so the lowest tier
    /// yields nothing from them.
    /// </summary>
    public const int LEAGUE_GOLD_BRONZE = 0;
    public const int LEAGUE_GOLD_SILVER = 100;
    public const int LEAGUE_GOLD_GOLD = 150;
    public const int LEAGUE_GOLD_PLATINUM = 250;
    public const int LEAGUE_GOLD_DIAMOND = 350;
    public const int LEAGUE_GOLD_STAR = 500;
    public const int LEAGUE_GOLD_SUPERSTAR = 750;

    /// <summary>
    /// Flat at 5 from Platinum through Superstar, so the tiers above Platinum differ here only in
    /// name.
    /// </summary>
    public const int LEAGUE_TICKET_BRONZE = 0;
    public const int LEAGUE_TICKET_SILVER = 2;
    public const int LEAGUE_TICKET_GOLD = 3;
    public const int LEAGUE_TICKET_PLATINUM = 5;
    public const int LEAGUE_TICKET_DIAMOND = 5;
    public const int LEAGUE_TICKET_STAR = 5;
    public const int LEAGUE_TICKET_SUPERSTAR = 5;
    
    /// <summary>
    /// Rises unevenly: Gold and Platinum share 3, Diamond and Star share 5, and Superstar doubles
    /// that to 10.
    /// </summary>
    public const int LEAGUE_UPGRADE_BRONZE = 0;
    public const int LEAGUE_UPGRADE_SILVER = 2;
    public const int LEAGUE_UPGRADE_GOLD = 3;
    public const int LEAGUE_UPGRADE_PLATINUM = 3;
    public const int LEAGUE_UPGRADE_DIAMOND = 5;
    public const int LEAGUE_UPGRADE_STAR = 5;
    public const int LEAGUE_UPGRADE_SUPERSTAR = 10;

    /// <summary>
    /// Stays within 0 to 100; Bronze and Silver both give 0, so a nonzero chance starts at Gold.
    /// </summary>
    public const int LEAGUE_LEVEL_CHANCE_BRONZE = 0;
    public const int LEAGUE_LEVEL_CHANCE_SILVER = 0;
    public const int LEAGUE_LEVEL_CHANCE_GOLD = 15;
    public const int LEAGUE_LEVEL_CHANCE_PLATINUM = 35;
    public const int LEAGUE_LEVEL_CHANCE_DIAMOND = 45;
    public const int LEAGUE_LEVEL_CHANCE_STAR = 75;
    public const int LEAGUE_LEVEL_CHANCE_SUPERSTAR = 100;

    /// <summary>
    /// Never above the level chance of the same tier, for example Gold 10 against 15; both reach
    /// 100 at Superstar.
    /// </summary>
    public const int LEAGUE_CHARACTER_CHANCE_BRONZE = 0;
    public const int LEAGUE_CHARACTER_CHANCE_SILVER = 0;
    public const int LEAGUE_CHARACTER_CHANCE_GOLD = 10;
    public const int LEAGUE_CHARACTER_CHANCE_PLATINUM = 25;
    public const int LEAGUE_CHARACTER_CHANCE_DIAMOND = 30;
    public const int LEAGUE_CHARACTER_CHANCE_STAR = 50;
    public const int LEAGUE_CHARACTER_CHANCE_SUPERSTAR = 100;

    public const int KOHT_UPGRADE_POINT_AMOUNT = 3;
    public const int KOHT_COIN_AMOUNT = 75;
    public const int KOHT_TICKET_AMOUNT = 2;
}

/// <summary>
/// As keys, only the string values matter: renaming a constant changes nothing stored, but editing
/// a value leaves anything saved under the old string unread.
/// </summary>
public static class PlayerPrefsKeys
{
    public const string EVERYPLAY_ENABLED = "EveryplayEnabled";
    public const string MUSIC_ENABLED = "MusicEnabled";
    public const string SOUND_FX_ENABLED = "SoundFXEnabled";
    public const string RANDOM_OBJECTS_ENABLED = "RandomObjectsEnabled";
    public const string CONTINOUS_MATCHES_ENABLED = "ContinousMatchesEnabled";
    public const string SPECIAL_BALLS_ENABLED = "SpecialBallsEnabled";
    public const string RESTORE_PURCHASES = "RestorePuchases";
    public const string USE_NOTIFICATIONS = "UseNotifications";
}

/// <summary>
/// Values must match tag names defined in the Unity project exactly, case included, since tags are
/// compared as strings.
/// </summary>
public static class GameObjectTags
{
    public const string HELMET = "Helmet";
    public const string BODY = "Body";
    public const string TYRE = "Tyre";
    public const string PROP = "Prop";
    public const string PART = "Part";
	public const string DETACHED_PART = "DetachedPart"; //this gameobject is a detached part and is no longer part of gameplay
    public const string TURRET = "Turret";
    public const string EVERYPLAY = "Everyplay";
    public const string SUPERSONIC = "Supersonic";
    public const string ASSET_MANAGER = "AssetManager";
    public const string BULLET = "Bullet";
    public const string DONTFLIP = "DontFlip";
    public const string UI_CAMERA = "UICamera";
    public const string FADE_SCREEN = "FadeScreen";
    public const string FOOTBALL = "Football";
    public const string PLAYER = "Player";
    public const string SECRET_SOCCER_UI = "SecretSoccerUI";
    public const string FOOTBALL_GOAL = "FootballGoal";
}

internal interface IBoard
{
    void SetText(string str);
    string GetText();
}

public interface IWaypointTrigger
{
    // This will be called by our waypoint system when we reach a waypoint
    void OnWaypointReached();
}

/// <summary>
/// Input contract for a car: GetControl and GetJump return input amounts, GetJump needs the GameUI,
/// and ControlsOn can be set to switch input on or off.
/// </summary>
public interface ICarController
{
    int GetMinAIDifficulty();
    float GetControl();
    float GetJump(GameUI ui);
    void Destroy();
    bool ControlsOn { get; set; }
}

/// <summary>
/// Callers that omit placementId pass an empty string, a default compiled into each call site, so
/// changing the default needs those callers rebuilt.
/// </summary>
public interface IAdNetwork
{
    void Initialize();
    void Show(string placementId = "");
    bool IsAdReady();
}

/// <summary>
/// Numbered from 1 with no zero member, so default(IAPPackID), as in an unset field, is 0 and
/// matches no named pack.
/// </summary>
public enum IAPPackID
{
    BasketballGirl = 1, 
    SoccerBoy = 2, 
    FootballRhino = 3, 
    GolfTiger = 4, 
    HockeyDude = 5, 
    CoinPack = 6, 
    TicketPack = 7, 
    Fox = 8, 
    StarterPack = 9, 
    ClassicPack = 10, 
    CoinRecruit = 11, 
    CoinTalent = 12, 
    CoinChallenger = 13, 
    CoinLegend = 14, 
    CoinMaster = 15, 
    CoinContender = 16, 
    TicketRefill = 17, 
    TicketMax20 = 18, 
    CoinChampion = 19, 
    SkinPack1 = 20, 
    SoccerSkinPack1 = 21
}

public enum IAPSlotSize
{
	Small,
	Wide,
	Tall,
	Large
}

public enum GameplayResourceType
{
    JumpPower,
    PowerShotCharge,
}

public enum PlayerType
{
    Player1,
    Player2,
}

public enum GameStateEvent
{
    RoundEnded,
    RoundStarted,
    GameEnded,
    GameStarted,
    MissionEnded
}

public enum MenuID
{
    IapMenu,
    PrizeMachineMenu, 
}

/// <summary>
/// Lifecycle hooks come in Will/Did pairs for entering and exiting; moving forward names a
/// Utils.Menus target, while moving back takes none.
/// </summary>
public interface IMenuScreen
{
    void Show();
    void Hide();
    void TransitionToNextScreen(Utils.Menus toMenu);
    void TransitionToPreviousScreen();
    void WillEnterMenu();
    void WillExitMenu();
    void DidEnterMenu();
    void DidExitMenu();
}

/// <summary>
/// Ids are grouped by value range, not by declaration order: 1 to 5, 51 to 99, 101 to 142, 300 to
/// 334, and 999. For example, hockey_mainmenu = 2 is declared among the 100s, and 4 and 5 come
/// after the 300s. Gaps such as 102, 109, 111, 120 and 122 have no name, so a cast from an
/// arbitrary int can give an unnamed value.
/// </summary>
public enum LevelID
{
	football_mainmenu = 1,
    bumperfields = 101,
    goggles = 103,
    tunnel = 104, 
    infinity = 105, 
    platform = 106, 
    open_rink = 107, 
    frosty_rink = 108, 
    speed_rails = 110, 
    goalkeepers = 112, 
    faceoff = 113, 
    kickoff = 114, 
    football_field = 115, 
    bowl = 116, 
    bumper_cave = 117, 
    two_islands = 118,
    jump_field = 119,
    planet_valley = 121, 
    eagle_point_hils = 123, 
    double_planets = 124, 
    speed_course = 125, 
    slam_dunk_center = 126, 
    hoop_garden = 127, 
    layup_arena = 128, 
    rimshot_audit = 129, 
    rebound_stadium = 130, 
    viking_ship = 131, 
    high_speed_track = 132, 
    ramp_course = 133, 
    trick_track = 134, 
    minefield = 135, 
    obstacle_course = 136, 
    gap_track = 137, 
    seesaw_race = 138, 
    rolling_grounds = 139, 
    explosion_track = 140,
    beachvolley = 141, 
    volleyhall = 142, 
	hockey_mainmenu = 2, 
	golf_menu_bg = 3,
	collect_challenge = 300,
	goalkeeperchallenge= 301,
	fastgoalschallenge=302,
	fastgoalschallenge2=303,
    gap2 = 304,
    gap3 = 305,
	trophycollector85 = 306,
	kothtuesdaymission = 307,
    kothsundaymission = 308,
    bumper_track = 309, 
    sprint_track = 310, 
    balanceboards = 311, 
    koth_checkpoints = 312, 
    koth_farjump = 313, 
    koth_minefield = 314, 
    swarmers = 315, 
    dontfall = 316, 
    motorsportsfootball = 317, 
    crank_it = 318, 
    pinball_koth = 319, 
    custom320 = 320, 
    custom321 = 321, 
    kothtuesdaymissionhalloween = 322, 
    goalkeeperchallengehalloween = 323, 
    koth_farjumphalloween = 324, 
    volleyball_test3 = 325, 
    soccerfield_firstmission = 326, 
    infinity_soccermissionsecond = 327, 
    soccer_collector = 328, 
    soccer_jumpboost = 329, 
    americanfootball_collector = 330, 
    soccer_shootingtutorial = 331, 
    soccer_ballchaos = 332, 
    icehockey_overtime = 333, 
    tournamentfinal = 334, 


    football_mainmenu4 = 4,
    motorsports_menu = 5, //2d car menu

    soccerfield = 51, 
    gap = 52, 
    gapNoCentral = 53,
    playfield = 95, 
    rotators1 = 96,
    rotators2 = 97,
    pinball = 98,
    pinball2 = 99,

	testlevel = 999,
}

/// <summary>
/// sku_custom is -1 and the rest run 0 to 14 without gaps, so default(SKUEnum) is
/// sku_coin_pack_recruit, not sku_custom. Numbers differ from IAPPackID for like-named items, for
/// example sku_character_fox 10 against Fox 8, so a cast between the two enums does not keep the
/// name.
/// </summary>
public enum SKUEnum
{
    sku_custom = -1, 
    sku_coin_pack_recruit = 0, 
    sku_coin_pack_contender = 1, 
    sku_coin_pack_challenger = 2, 
    sku_coin_pack_talent = 3, 
    sku_coin_pack_master = 4, 
    sku_coin_pack_champion = 5, 
    sku_coin_pack_legend = 6, 
    sku_refresh_tickets = 7, 
    sku_20_max_tickets = 8, 
    sku_starter_pack_2 = 9, 
    sku_character_fox = 10, 
    sku_skin_pack_1 = 11, 
    sku_starter_pack3 = 12, 
    sku_soccer_skin_pack_1 = 13, 
    sku_energy_pack_1 = 14
}

public enum SpecialOffers 
{
	UpgradePointsSmall,
	UpgradePointsMedium,
	UpgradePointsBig,
	TicketRefill,
	Fox,
    CoinsRecruit,
    CoinsChallenger
}

public enum PlayerResourceType
{
	Coins,
	Tickets,
	Energy
}

/// <summary>
/// Marked serializable so Unity can serialize its public fields when it is used in a serialized
/// field or list.
/// </summary>
[System.Serializable]
public struct PotraitEntry
{
    public CarID CharcterID;
    public Sprite Potrait;
    public Sprite Thumb;
}

public enum SkinGroups
{
    Helmet,
    Car,
    Effects
}

/// <summary>
/// Members take 0, 1, 2 in order, so inserting a part shifts every later value. Like-named parts
/// differ across enums: CarBase is 0 here, 3 in SkinPartsOffRoadSheriff and 1 in SkinPartsFox.
/// </summary>
public enum SkinPartsQuadKnight
{
    CarBase,
    KnightHair,
    KnightFoot,
    KnightLeg,
    KnightArmAndLance,
    CarSpringFront,
    CarSpringBack
}

public enum SkinPartsTank
{
    CommanderArmBack,
    CommanderArmFront,
    CommanderWheel1,
    CommanderWheel2,
    CommanderWheel3,
    CommanderWheel4,
    TankCannonAndBase
}

public enum SkinPartsHockeyGuy
{
    CarFrontSki,
    HockeyForeArmFront,
    HockeyArmBack,
    HockeyArmFront,
    HockeyStick,
    CarTracks,
    InvisibleWheel1,
    InvisibleWheel2,
    InvisibleWheel3
}

public enum SkinPartsOffRoadSheriff
{
    SheriffHat,
    SheriffGunHand,
    SheriffPonyTail,
    CarBase
}

public enum SkinPartsRhino
{
    RhinoSunglasses,
    RhinoArm
}

public enum SkinPartsNinja
{
    NinjaArm,
    NinjaSuspensionBack,
    NinjaLeg,
    NinjaFoot,
    NinjaScarf1,
    NinjaScarf2,
    NinjaScarf3,
    NinjaScarf4,
    NinjaScarf5
}

public enum SkinPartsFox
{
    FoxHand,
    CarBase
}

public enum SkinPartsTiger
{
    TigerArm,
    TigerHand,
    TigerLeg1,
    TigerLeg2,
    GolfBag,
    GolfClub1,
    GolfClub2,
    CarRoof
}

public enum SkinPartsBasketballplayer
{
    BasketballArm,
    BasketballShorts,
    BasketballLegs,
    BasketballFlag
}

public enum SkinPartsOffSportsCar
{
    Glasses,
    CarBase
}

public enum SkinPartsSoccerPlayer
{
    SoccerSleeve,
    SoccerArm,
    SoccerShorts,
    SoccerLegs
}

public enum SkinPartsAll
{
    Helmet,
    CarBody,
    DriverTorso,
    JumpEffect,
    Trail,
    TyreFront,
    TyreBack
}

public enum PrizeIcon 
{
    QuestionMark,
    Skin,
    Spin,
    Coins,
    Custom
}

/// <summary>
/// None comes first, so it is the default 0 for an unset value.
/// </summary>
public enum SkinUnlockType
{
    None,
    IAP,
    PrizeMachine,
    Achievement,
    Tournament,
    /// <summary>Shipped with the game: unlocked for everyone as soon as the skins are loaded.</summary>
    INAPP_BUNDLE,
}

/// <summary>
/// Sports mission types.
/// </summary>

[System.Serializable]
public enum SportsMissionSettingType
{
    /// <summary>
    /// Explicit contiguous values 0 to 11 tie each setting to its number, so reordering members
    /// keeps stored numbers meaningful but renumbering does not.
    /// </summary>
    CollectItems = 0,
    ScoreP1_P2 = 1,
    ScaleP1_P2 = 2,
    CarAmountP1_P2 = 3,
    SuddenDeathAfterXSeconds = 4,
    EndAfterTime_PlayerToWin = 5,
    CarsForP1 = 6,
    CarsForP2 = 7,
    FallingIsDeath_ForBoth = 8,
    ScoreIsCollectable = 9,
    AIDifficulty = 10,
    NoEnemy = 11, 
}

public enum MultiplayerErrors
{
    None,
    NetworkProblem,
    OpponentLeft,
    OpponentLeftMidGame
}

/// <summary>
/// default(DisconnectionInfo) has error None and both flags false, since None is the enum's 0
/// value.
/// </summary>
public struct DisconnectionInfo
{
    public MultiplayerErrors error;
    public bool wasHost;
    public bool disconnectedMyself;
}

public enum TestGroup
{
    ALL,
    A,
    B,
    C
}

public enum TournamentMatchResult
{
    None,
    P1Won,
    P2Won
}

/// <summary>
/// None is -1, so default(TournamentPlayerType), as in an unset field, is Human (0), not None.
/// </summary>
public enum TournamentPlayerType
{
    None = -1,
    Human = 0,
    CPU = 1
}
