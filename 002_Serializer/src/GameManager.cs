using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Serializer;
using UnityEngine;

/// <summary>
/// The game's persistent root: the player's saved data, the settings of the next match, the
/// server time and the small key-value store the menus use.
/// </summary>
public class GameManager : SingletonBase<GameManager>
{
	public enum GamePhase
	{
		FirstVisitUI = 8,
		SpendPoints,
		TapRacePreview,
		OutOfUpgradePopup
	}

	/// <summary>The match the next "Game" scene plays.</summary>
	[Serializable]
	public class MatchSettings
	{
		public Utils.GameMode gameMode;
		public int level;
		public int p1Car;
		public int p2Car;
		public int p1Helmet;
		public int p2Helmet;
		public float p1Scale = 1f;
		public float p2Scale = 1f;
		public bool p1AIOn;
		public bool p2AIOn = true;
		public float ballScale = 1f;
		public float timer;
		public float suddenDeathTime;
		public bool demoMode;
		public string aiSkinBody;
		public string aiSkinHelmet;
		public string aiSkinTyre;
	}

	/// <summary>The store's info on this app; nothing fills it yet, so its version stays empty.</summary>
	public class StoreInfo
	{
		public string currentStoreVersion;
	}

	/// <summary>The time server asked at start; a setting, as the scene would give it.</summary>
	public string ntpServer = "pool.ntp.org";

	private const string SaveFileName = "playerdata.dat";

	/// <summary>The countries whose players the EU's privacy rules cover.</summary>
	private static readonly string[] EUCountries =
	{
		"AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV", "LT", "LU",
		"MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO", "GB"
	};

	private static string _countryCode;

	public PlayerDataObject PlayerData;
	public bool FirstRun;
	public MatchSettings matchSettings = new MatchSettings();
	public StoreInfo daStoreInfo = new StoreInfo();
	public TestGroup TestGroup;

	public int activeCharacter = (int)CarID.formula;
	public Utils.SportsType lastActiveSports;
	public Utils.SpecialEventType lastActiveEvent;
	public Utils.Scenes activeScene;
	public Utils.GameMode selectedGameMode;
	public string activeTree;
	public List<Utils.Menus> initialMenuOrder = new List<Utils.Menus>();
	public int matchLength;
	public int overrideMatchLength;
	public int footballScore1;
	public int footballScore2;
	public bool foundFlawless;
	public int coinsAwardedFromMission;
	public bool loadingSocial;
	public bool achievementsInit;
	public bool playfabDisabledInDebug;
	public float resolutionRatio = 1f;

	public PlayfabManager PlayfabManager = new PlayfabManager();
	public SportsAchievementManager SAM = new SportsAchievementManager();
	public KothChallengeManager kothChallengeManager = new KothChallengeManager();
	public Utils.PromotionManager PromotionManager = new Utils.PromotionManager();
	/// <summary>The mission the player went to play from a progression tree, until the tree resolves it.</summary>
	public Serializer.Mission missionThatWasPlayed;
	private SportsLeaderboardManager _leaderBoard;
	public Dictionary<string, HashSet<string>> activeCampaigns = new Dictionary<string, HashSet<string>>();
	public Dictionary<string, string> CrossPromoLinks = new Dictionary<string, string>();
	public string CrosspromoTitle;
	public string CrosspromoARTitle;
	public Utils.SerializableDictionary<string, int> FirstTimeFlowTimesFromPlayfab;

	public bool isOnline;
	private TimeSpan _serverTimeOffset;
	private bool _saveRequested;
	private Coroutine _sloMoRoutine;

	protected override void OnAwake()
	{
		resolutionRatio = (float)Screen.width / Screen.height;
		LoadGame();
		// The cars' and arenas' data, which the menus read from the start.
		StaticDataObjects.LoadCarData();
		StaticDataObjects.LoadLevelData();
		PlayerData.sessionNumber++;
		PlayfabManager.Initialize();
		RequestServerTime();
		_countryCode = null;
		StartCoroutine(LookUpCountry());
	}

	private string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
	}

	/// <summary>
	/// Reads the saved game; with none (or an unreadable one) a new player starts, and that
	/// start counts as the first run.
	/// </summary>
	private void LoadGame()
	{
		FirstRun = !File.Exists(SavePath);
		if (!FirstRun)
		{
			try
			{
				using (FileStream stream = File.OpenRead(SavePath))
					PlayerData = (PlayerDataObject)new BinaryFormatter().Deserialize(stream);
			}
			catch (Exception e)
			{
				Debug.LogError("GameManager: the saved game could not be read: " + e.Message);
			}
		}
		if (PlayerData == null)
			PlayerData = new PlayerDataObject();
		if (FirstRun)
		{
			// A new player starts with the formula car, its upgrade points and its outfits.
			PlayerData.openCarIds.Add(activeCharacter);
			PlayerData.characterUpgradePoints.Add(activeCharacter - 1, 0);
			SingletonBase<SkinManager>.Instance.GetCustomOufit((CarID)activeCharacter, true);
			SingletonBase<SkinManager>.Instance.GetCustomOufit((CarID)activeCharacter, false);
		}
	}

	/// <summary>Saves at the end of this frame, once however often it is asked.</summary>
	public void SaveGame()
	{
		_saveRequested = true;
	}

	public void SaveGameNow()
	{
		_saveRequested = false;
		using (FileStream stream = File.Create(SavePath))
			new BinaryFormatter().Serialize(stream, PlayerData);
	}

	private void LateUpdate()
	{
		if (_saveRequested)
			SaveGameNow();
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
			SaveGameNow();
	}

	private void OnApplicationQuit()
	{
		SaveGameNow();
	}

	#region Key-value store

	// Each kind keeps its own keys, so a string and an int may share a name.

	public string GetString(string key)
	{
		return PlayerPrefs.GetString("String." + key, "");
	}

	public string GetString(DatabaseVariables.VariableString key)
	{
		return GetString(key.ToString());
	}

	public void SetString(string key, string value)
	{
		PlayerPrefs.SetString("String." + key, value);
	}

	public void SetString(DatabaseVariables.VariableString key, string value)
	{
		SetString(key.ToString(), value);
	}

	public int GetInt(string key)
	{
		return PlayerPrefs.GetInt("Int." + key, 0);
	}

	public int GetInt(DatabaseVariables.VariableInt key)
	{
		return GetInt(key.ToString());
	}

	public void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt("Int." + key, value);
	}

	public void SetInt(DatabaseVariables.VariableInt key, int value)
	{
		SetInt(key.ToString(), value);
	}

	public bool GetFlag(string key)
	{
		return PlayerPrefs.GetInt("Flag." + key, 0) == 1;
	}

	public bool GetFlag(DatabaseVariables.VariableFlag key)
	{
		return GetFlag(key.ToString());
	}

	public void SetFlag(string key, bool value)
	{
		PlayerPrefs.SetInt("Flag." + key, value ? 1 : 0);
	}

	public void SetFlag(DatabaseVariables.VariableFlag key, bool value)
	{
		SetFlag(key.ToString(), value);
	}

	#endregion

	#region Server time

	/// <summary>Asks the time server on a worker thread; the answer makes the game online.</summary>
	private void RequestServerTime()
	{
		string server = ntpServer;
		new Thread(() =>
		{
			DateTime serverTime;
			try
			{
				serverTime = Networking.NtpClient.GetNetworkTime(server);
			}
			catch (Exception)
			{
				return;
			}
			_serverTimeOffset = serverTime - DateTime.Now;
			isOnline = true;
		}) { IsBackground = true }.Start();
	}

	public bool TimeManagerAvailable()
	{
		return isOnline;
	}

	/// <summary>The server's time now, or DateTime.MinValue while it is not known.</summary>
	public DateTime GetServerTime()
	{
		return isOnline ? DateTime.Now + _serverTimeOffset : DateTime.MinValue;
	}

	public DateTime GetServerOrDeviceTime()
	{
		return isOnline ? GetServerTime() : DateTime.Now;
	}

	#endregion

	/// <summary>
	/// Whether the player's country, looked up at start, is one the EU's privacy rules cover.
	/// Until a lookup answers, or when none can, the player counts as one.
	/// </summary>
	public static bool IsUserEUCitizen()
	{
		return string.IsNullOrEmpty(_countryCode) || Array.IndexOf(EUCountries, _countryCode.ToUpperInvariant()) >= 0;
	}

	/// <summary>Asks one geo-location service, and the other when the first fails.</summary>
	private IEnumerator LookUpCountry()
	{
		foreach (GetGeoLocation job in new GetGeoLocation[] { new GetGeoLocationNekudo(), new GetGeoLocationPetabyet() })
		{
			job.Start();
			yield return StartCoroutine(job.WaitFor());
			if (job.Successful)
			{
				_countryCode = job.GetResult();
				yield break;
			}
			Debug.Log("GameManager: geo-location failed: " + job.GetError());
		}
	}

	/// <summary>
	/// Without an order of the sports cards yet (none saved, none from the server), the cards
	/// come in the order of the sports.
	/// </summary>
	public void SetDefaultFTFCardOrder()
	{
		if (PlayerData.FirstTimeFlowTimes != null && PlayerData.FirstTimeFlowTimes.Count > 0)
			return;
		PlayerData.FirstTimeFlowTimes = new Utils.SerializableDictionary<string, int>();
		foreach (Utils.SportsType sport in Enum.GetValues(typeof(Utils.SportsType)))
			PlayerData.FirstTimeFlowTimes.Add(sport.ToString(), (int)sport);
	}

	/// <summary>The platform leaderboards, on the GameManager's object.</summary>
	public SportsLeaderboardManager GetLeaderBoard
	{
		get
		{
			if (_leaderBoard == null)
				_leaderBoard = gameObject.AddComponent<SportsLeaderboardManager>();
			return _leaderBoard;
		}
	}

	/// <summary>The cars' data, loaded on first use.</summary>
	private static CarBehavior[] Cars
	{
		get
		{
			if (StaticDataObjects.Cars == null)
				StaticDataObjects.LoadCarData();
			return StaticDataObjects.Cars;
		}
	}

	/// <summary>The arenas' data, loaded on first use.</summary>
	private static Arena[] Levels
	{
		get
		{
			if (StaticDataObjects.Levels == null)
				StaticDataObjects.LoadLevelData();
			return StaticDataObjects.Levels;
		}
	}

	public CarBehavior GetCar(int id)
	{
		return Cars.FirstOrDefault(c => c != null && c.id == id);
	}

	public Arena GetLevel(int id)
	{
		return Levels.FirstOrDefault(a => a != null && a.id == id);
	}

	public int numberOfCharacters
	{
		get { return Cars.Length; }
	}

	/// <summary>Ids of the cars or arenas unlocked the given way that the player lacks. Helmets have no catalogue: none.</summary>
	public HashSet<int> GetLockedItems(Utils.ItemType itemType, Utils.UnlockedBy unlockedBy)
	{
		var locked = new HashSet<int>();
		if (itemType == Utils.ItemType.Car)
		{
			foreach (CarBehavior car in Cars)
				if (car != null && car.unlockedBy == unlockedBy && !PlayerData.openCarIds.Contains(car.id))
					locked.Add(car.id);
		}
		else if (itemType == Utils.ItemType.Level)
		{
			foreach (Arena arena in Levels)
				if (arena != null && arena.unlockedBy == unlockedBy && !PlayerData.openLevelIds.Contains(arena.id))
					locked.Add(arena.id);
		}
		return locked;
	}

	public void AddItemToPlayersCollection(Utils.ItemType itemType, int id, bool save)
	{
		if (itemType == Utils.ItemType.Car)
			PlayerData.openCarIds.Add(id);
		else if (itemType == Utils.ItemType.Level)
			PlayerData.openLevelIds.Add(id);
		if (save)
			SaveGame();
	}

	/// <summary>False when the car is not sold for coins, is owned already, or the coins are short.</summary>
	public bool BuyCharacter(int carId)
	{
		int price;
		if (!StoreAssets.CHARACTERPRIZES.TryGetValue(carId, out price) || PlayerData.openCarIds.Contains(carId) || PlayerData.coins < price)
			return false;
		PlayerData.coins -= price;
		AddItemToPlayersCollection(Utils.ItemType.Car, carId, true);
		return true;
	}

	/// <summary>
	/// A still copy of the car for menus: blue or red (mirrored), the outfit applied, the listed skin
	/// groups hidden, black while locked.
	/// </summary>
	public GameObject GetThumbnail(int carId, bool isBlue, int helmetId, List<SkinGroups> hiddenSkinGroups, bool locked, SportsCustomOutfit outfit = null, string skinSetId = "", bool playerOutfit = false, string layerName = "UI", int sortingOrder = 0)
	{
		CarBehavior prefab = GetCar(carId);
		if (prefab == null)
			return null;
		GameObject thumb = Instantiate(prefab.gameObject);
		thumb.GetComponent<CarBehavior>().enabled = false;
		foreach (Rigidbody2D body in thumb.GetComponentsInChildren<Rigidbody2D>())
			body.constraints = RigidbodyConstraints2D.FreezeAll;
		if (!isBlue)
		{
			Vector3 scale = thumb.transform.localScale;
			scale.x = -Mathf.Abs(scale.x);
			thumb.transform.localScale = scale;
		}
		CarSkinAnchors anchors = thumb.GetComponent<CarSkinAnchors>();
		if (anchors != null)
		{
			if (!string.IsNullOrEmpty(skinSetId))
				SingletonBase<SkinManager>.Instance.LoadSkinSet(anchors, skinSetId, carId);
			else if (outfit != null)
				SingletonBase<SkinManager>.Instance.LoadOutfit(outfit, anchors);
			else if (playerOutfit)
				SingletonBase<SkinManager>.Instance.LoadCustomOutfit(anchors, carId, isBlue);
			if (hiddenSkinGroups != null)
				foreach (SkinGroups group in hiddenSkinGroups)
					foreach (SpriteRenderer sr in SingletonBase<SkinManager>.Instance.GetRenderersForGroup(anchors, group, (CarID)carId))
						sr.enabled = false;
		}
		int layer = LayerMask.NameToLayer(layerName);
		foreach (Transform t in thumb.GetComponentsInChildren<Transform>())
			t.gameObject.layer = layer;
		foreach (SpriteRenderer sr in thumb.GetComponentsInChildren<SpriteRenderer>())
		{
			sr.sortingOrder += sortingOrder;
			if (locked)
				sr.color = Color.black;
		}
		return thumb;
	}

	/// <summary>Full-screen blur only where the device is not an older Android one.</summary>
	public bool DeviceCanHandleFullScreenBlur()
	{
		return Application.platform != RuntimePlatform.Android || AndroidYearClass.GetAndroidYearClass() >= 2013;
	}

	public void SkipOldOnboarding()
	{
		PlayerData.gamePhase = (int)Utils.Phases.Complete;
	}

	/// <summary>Told of coins the caller has added already: saves them.</summary>
	public void AddCoins(int amount)
	{
		SaveGame();
	}

	public void GotIncomeFromSource(int amount, string source)
	{
		Debug.Log("Income of " + amount + " coins from " + source);
	}

	/// <summary>Slows the game down for the given real-time seconds.</summary>
	public void StartSloMo(float duration)
	{
		if (_sloMoRoutine != null)
			StopCoroutine(_sloMoRoutine);
		_sloMoRoutine = StartCoroutine(SloMoRoutine(duration));
	}

	private IEnumerator SloMoRoutine(float duration)
	{
		Time.timeScale = 0.25f;
		yield return new WaitForSecondsRealtime(duration);
		Time.timeScale = 1f;
		_sloMoRoutine = null;
	}

	/// <summary>Orders dotted versions: negative when a is older than b, 0 when equal.</summary>
	public int CompareVersion(string a, string b)
	{
		string[] x = a.Split('.');
		string[] y = b.Split('.');
		for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
		{
			int xi = i < x.Length ? int.Parse(x[i]) : 0;
			int yi = i < y.Length ? int.Parse(y[i]) : 0;
			if (xi != yi)
				return xi < yi ? -1 : 1;
		}
		return 0;
	}

	/// <summary>4:3 and similar screens, as tablets have.</summary>
	public bool IsTabletResolution()
	{
		return Mathf.Max(Screen.width, Screen.height) / (float)Mathf.Min(Screen.width, Screen.height) < 1.5f;
	}

	public static List<T> GetAllComponentRecursively<T>(Transform root)
	{
		return new List<T>(root.GetComponentsInChildren<T>(true));
	}
}
