using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The casino's prize machine. A spin costs 100 coins (the first-time flow hands a new player
/// those 100 coins on the machine's menu; the daily free spin costs nothing), turns the
/// wheels and gives one prize with the fixed odds the probabilities dialog shows: in 80 spins 35
/// give one upgrade point, 15 two, 5 three, 2 ten; 6 give 50 coins, 2 give 75 coins; 12 an arena
/// and 3 a character, each one the machine unlocks (50 coins when none is left locked). The win
/// popup shows the prize; _done tells that the spin is over.
/// </summary>
public class CasinoMenu : MonoBehaviour
{
	public enum Prize
	{
		Coins,
		Car,
		Level,
		UpgradePoints
	}

	public delegate void SpinDone();

	/// <summary>Prize, amount (or id) and how many of 80 spins give it.</summary>
	private static readonly int[,] Odds =
	{
		{ (int)Prize.UpgradePoints, 1, 35 },
		{ (int)Prize.UpgradePoints, 2, 15 },
		{ (int)Prize.UpgradePoints, 3, 5 },
		{ (int)Prize.UpgradePoints, 10, 2 },
		{ (int)Prize.Coins, 50, 6 },
		{ (int)Prize.Coins, 75, 2 },
		{ (int)Prize.Level, 0, 12 },
		{ (int)Prize.Car, 0, 3 }
	};

	private const int SpinCost = 100;

	public Button startButton;
	[SerializeField]
	private List<Button> _casinoButtons = new List<Button>();
	[SerializeField]
	private List<Button> _sideBarButtons = new List<Button>();
	[SerializeField]
	private Wheel[] _wheels = new Wheel[0];
	[SerializeField]
	private float _spinTime = 2f;
	[SerializeField]
	private WinPopUpScript _winPopup;
	[SerializeField]
	private Text _winText;
	[SerializeField]
	private Image _winImage;

	public event SpinDone _done;

	private bool _spinning;

	private void Start()
	{
		startButton.onClick.AddListener(OnStartButtonClick);
	}

	public static string GetPrizeName(Prize prize, int id)
	{
		LocalizationManager localization = SingletonBase<LocalizationManager>.Instance;
		switch (prize)
		{
			case Prize.Car:
				return localization.GetString(SingletonBase<GameManager>.Instance.GetCar(id).localizationKey);
			case Prize.Level:
				return localization.GetString(SingletonBase<GameManager>.Instance.GetLevel(id).nameKey);
			case Prize.UpgradePoints:
				return localization.GetFormattedString("x_upgrade_points", id.ToString());
			default:
				return localization.GetFormattedString("x_coins", id.ToString());
		}
	}

	public static Sprite GetThumbSprite(Prize prize, int id)
	{
		switch (prize)
		{
			case Prize.Car:
				return SingletonBase<AssetManager>.Instance.GetSprite(SingletonBase<GameManager>.Instance.GetCar(id).nameKey + "_blue_built", true);
			case Prize.Level:
				return SingletonBase<AssetManager>.Instance.GetSprite("level" + id, true);
			default:
				return null;
		}
	}

	/// <summary>A spin paid with coins; without enough coins nothing happens.</summary>
	public void OnStartButtonClick()
	{
		if (_spinning || SingletonBase<GameManager>.Instance.PlayerData.coins < SpinCost)
		{
			return;
		}
		SingletonBase<GameManager>.Instance.PlayerData.coins -= SpinCost;
		SingletonBase<GameManager>.Instance.AddCoins(-SpinCost);
		StartCoroutine(SpinRoutine());
	}

	public void FreeSpin()
	{
		if (!_spinning)
		{
			StartCoroutine(SpinRoutine());
		}
	}

	public void SetCasinoButtonsInteractable(bool interactable)
	{
		startButton.interactable = interactable;
		foreach (Button button in _casinoButtons)
		{
			button.interactable = interactable;
		}
	}

	public void EnableSideBarButtons()
	{
		SetSideBarButtonsInteractable(true);
	}

	/// <summary>The casino's buttons and the side bar's together.</summary>
	public void MakeButtonsInteractable(bool interactable)
	{
		SetCasinoButtonsInteractable(interactable);
		SetSideBarButtonsInteractable(interactable);
	}

	private void SetSideBarButtonsInteractable(bool interactable)
	{
		foreach (Button button in _sideBarButtons)
		{
			button.interactable = interactable;
		}
	}

	private IEnumerator SpinRoutine()
	{
		_spinning = true;
		MakeButtonsInteractable(false);
		Prize prize;
		int value;
		RollPrize(out prize, out value);
		// The wheels turn a picture every few frames until the spin time is over.
		float timeLeft = _spinTime;
		while (timeLeft > 0f)
		{
			foreach (Wheel wheel in _wheels)
			{
				wheel.UpdateImages();
			}
			yield return new WaitForSeconds(0.1f);
			timeLeft -= 0.1f;
		}
		GivePrize(prize, value);
		SingletonBase<GameManager>.Instance.SaveGame();
		_spinning = false;
		if (_winPopup != null)
		{
			// The popup locks the casino's buttons while it shows and unlocks them when it goes.
			_winPopup.isCarOrLevel = prize == Prize.Car || prize == Prize.Level;
			if (_winText != null)
			{
				_winText.text = GetPrizeName(prize, value);
			}
			if (_winImage != null)
			{
				_winImage.sprite = GetThumbSprite(prize, value);
			}
			_winPopup.gameObject.SetActive(true);
		}
		else
		{
			MakeButtonsInteractable(true);
		}
		if (_done != null)
		{
			_done();
		}
	}

	/// <summary>Draws a prize by the odds; a car or arena is one still locked, else 50 coins.</summary>
	private static void RollPrize(out Prize prize, out int value)
	{
		int roll = Random.Range(0, 80);
		int row = 0;
		while (roll >= Odds[row, 2])
		{
			roll -= Odds[row, 2];
			row++;
		}
		prize = (Prize)Odds[row, 0];
		value = Odds[row, 1];
		if (prize == Prize.Car || prize == Prize.Level)
		{
			Utils.ItemType itemType = prize == Prize.Car ? Utils.ItemType.Car : Utils.ItemType.Level;
			List<int> locked = new List<int>(SingletonBase<GameManager>.Instance.GetLockedItems(itemType, Utils.UnlockedBy.SlotMachine));
			if (locked.Count > 0)
			{
				value = locked[Random.Range(0, locked.Count)];
			}
			else
			{
				prize = Prize.Coins;
				value = 50;
			}
		}
	}

	private static void GivePrize(Prize prize, int value)
	{
		GameManager gameManager = SingletonBase<GameManager>.Instance;
		switch (prize)
		{
			case Prize.Coins:
				gameManager.PlayerData.coins += value;
				gameManager.AddCoins(value);
				gameManager.GotIncomeFromSource(value, "Casino");
				break;
			case Prize.Car:
				gameManager.AddItemToPlayersCollection(Utils.ItemType.Car, value, true);
				break;
			case Prize.Level:
				gameManager.AddItemToPlayersCollection(Utils.ItemType.Level, value, true);
				break;
			case Prize.UpgradePoints:
				int points;
				gameManager.PlayerData.characterUpgradePoints.TryGetValue(gameManager.activeCharacter - 1, out points);
				gameManager.PlayerData.characterUpgradePoints[gameManager.activeCharacter - 1] = points + value;
				break;
		}
	}
}
