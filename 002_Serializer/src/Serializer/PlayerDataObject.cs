/*
 * Holds a player's whole saved state in one serializable object: currencies, unlocks, per-car and
 * per-character levels, tournament and challenge progress, and markers for content already seen.
 * Every collection field starts as an empty instance rather than null, so code such as SportsTree
 * can look up and write entries in a fresh save without checking for null. Plain string fields
 * such as playfabID and CarouselTarget start as null.
 */
using System;
using System.Collections.Generic;
using Utils;

namespace Serializer
{
	/// <summary>
	/// The player's saved game. GameManager writes it with the BinaryFormatter and reads it back at
	/// the next start; PlayerDataDeserializer fills one from an older keyed archive by field name.
	/// </summary>
	[Serializable]
	public class PlayerDataObject
	{
		public string saveVersion = "1";
		public string playfabID;
		public int sessionNumber;

		public int gamePhase;
		public bool FirstTimeFlowDone;
		/// <summary>
		/// A DateTime field that was never set holds DateTime.MinValue, the default for the struct.
		/// </summary>
		public DateTime FirstTimeFlowStarted;
		public SerializableDictionary<string, int> FirstTimeFlowTimes = new SerializableDictionary<string, int>();
		public SerializableSet<string> CompletedTutorials = new SerializableSet<string>();
		public SerializableSet<string> seenGuideItems = new SerializableSet<string>();
		public bool askLogin = true;
		public bool ClickedOnUpgradePreview;
		public bool firstTimeInStore = true;
		public bool fbLikeRewardReclaimed;
		public int currentLanguage = -1;

		public int coins;
		/// <summary>
		/// SportsTree takes a node's NodeCost from this balance only when the balance covers it,
		/// and adds Tickets rewards to it.
		/// </summary>
		public int tickets;
		public int MaxTickets = 5;
		public int UnclaimedTickets;
		public int energy = 30;
		public int maxEnergy = 30;
		public DateTime lastEnergyGiven;
		public int freeSpins;
		public int LastChanceUsed;
		public DailyReward DailyReward = new DailyReward();

		public SerializableSet<int> openCarIds = new SerializableSet<int>();
		public SerializableSet<int> openLevelIds = new SerializableSet<int>();
		/// <summary>
		/// The key is GameManager.activeCharacter minus one. SportsTree adds the key with a value
		/// of 0 before it applies that character's first upgrade-point reward.
		/// </summary>
		public SerializableDictionary<int, int> characterUpgradePoints = new SerializableDictionary<int, int>();
		public SerializableDictionary<int, int> accelerationLevels = new SerializableDictionary<int, int>();
		public SerializableDictionary<int, int> handlingLevels = new SerializableDictionary<int, int>();
		public SerializableDictionary<int, int> massLevels = new SerializableDictionary<int, int>();
		public SerializableSet<string> UnlockedParts = new SerializableSet<string>();
		public string CarouselTarget;

		public SerializableDictionary<string, SportsCustomOutfit> CustomOutfits = new SerializableDictionary<string, SportsCustomOutfit>();
		public SerializableDictionary<string, int> ActiveBoosters = new SerializableDictionary<string, int>();
		public SerializableDictionary<string, DateTime> BoosterTimes = new SerializableDictionary<string, DateTime>();

		public int AIDifficulty = 1;
		public int AIDifficultyChallenges = 1;
		public int AIDifficultyTournament = 1;
		public int superSoccerStreak;
		public int tournamentRound;
		public int pendingTournamentMatchResult;
		public TournamentMatchData[] tournamentMatchData = new TournamentMatchData[0];
		public TournamentPlayerData[] tournamentPlayerData = new TournamentPlayerData[0];
		public SerializableDictionary<string, int> seasonPrizePoints = new SerializableDictionary<string, int>();
		public SerializableDictionary<int, string> tiersOpened = new SerializableDictionary<int, string>();
		public SerializableDictionary<string, string> prizesGiven = new SerializableDictionary<string, string>();
		public SportsStatistics SportsStatistics = new SportsStatistics();
		public Statistics statistics = new Statistics();
		/// <summary>
		/// The key is GameManager.activeTree. Each list holds one TreeNodeDataObject per node of
		/// that tree and is replaced whole on every save. A tree with no entry loads with only its
		/// root unlocked, and a node missing from its list loads as locked.
		/// </summary>
		public SerializableDictionary<string, List<TreeNodeDataObject>> SportsTreeNodes = new SerializableDictionary<string, List<TreeNodeDataObject>>();

		public int currentKoth = -1;
		public int currentKothScore = -1;
		public DateTime currentKothTime;
		public bool kothCoins;
		public bool kothTickets;
		public bool kothUpgradePoints;
		public List<int> previousDailyChallengesWithId = new List<int>();
		public bool waitingForNewLevel;

		public int CurrentBobbleheadIndex = -1;
		public SerializableDictionary<int, int> ShownBobbleheadMessages = new SerializableDictionary<int, int>();
		public SerializableDictionary<int, PromotionSeenData> seenPromotionItems = new SerializableDictionary<int, PromotionSeenData>();
		public int seenPromotionItemsCount;
	}
}
