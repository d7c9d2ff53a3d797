using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rolls the random prizes of the reward cards and the spinner, and gives prize assets to the
/// player. A coin or energy prize first draws a rarity by its weight, then the amount of that
/// rarity.
/// </summary>
public class ContentProvider : SingletonBase<ContentProvider>
{
	/// <summary>Relative chance of each rarity: the int is the weight.</summary>
	[SerializeField]
	private List<RarityIntTuple> _rarityWeights = new List<RarityIntTuple>
	{
		new RarityIntTuple(Rarity.Common, 50),
		new RarityIntTuple(Rarity.SemiCommon, 25),
		new RarityIntTuple(Rarity.Rare, 15),
		new RarityIntTuple(Rarity.Epic, 7),
		new RarityIntTuple(Rarity.Legendary, 3)
	};

	/// <summary>The coin amount of each rarity.</summary>
	[SerializeField]
	private List<RarityIntTuple> _coinPrizes = new List<RarityIntTuple>
	{
		new RarityIntTuple(Rarity.Common, 10),
		new RarityIntTuple(Rarity.SemiCommon, 20),
		new RarityIntTuple(Rarity.Rare, 40),
		new RarityIntTuple(Rarity.Epic, 75),
		new RarityIntTuple(Rarity.Legendary, 150)
	};

	/// <summary>The energy amount of each rarity.</summary>
	[SerializeField]
	private List<RarityIntTuple> _energyPrizes = new List<RarityIntTuple>
	{
		new RarityIntTuple(Rarity.Common, 1),
		new RarityIntTuple(Rarity.SemiCommon, 2),
		new RarityIntTuple(Rarity.Rare, 3),
		new RarityIntTuple(Rarity.Epic, 5),
		new RarityIntTuple(Rarity.Legendary, 10)
	};

	[SerializeField]
	private List<PrizeMachineItemSkinPart> _skinPartPrizes = new List<PrizeMachineItemSkinPart>();

	public RarityIntTuple GetRandomCoinPrize()
	{
		return GetRandomPrize(_coinPrizes);
	}

	public RarityIntTuple GetRandomEnergyPrize()
	{
		return GetRandomPrize(_energyPrizes);
	}

	/// <summary>A skin part the player does not own yet, when there is one; else any; null without skin part prizes.</summary>
	public PrizeMachineItemSkinPart GetRandomSkinPartPrize()
	{
		List<PrizeMachineItemSkinPart> missing = _skinPartPrizes.FindAll(part => !SingletonBase<GameManager>.Instance.PlayerData.UnlockedParts.Contains(part.SkinID + part.SkinGroup));
		List<PrizeMachineItemSkinPart> choice = missing.Count > 0 ? missing : _skinPartPrizes;
		return choice.Count > 0 ? choice[UnityEngine.Random.Range(0, choice.Count)] : null;
	}

	/// <summary>
	/// Gives a prize asset by its prize string ("Type:value"): coins, a character, an arena, upgrade
	/// points of a character, a skin part, or each prize of a list.
	/// </summary>
	public void GivePrize(PrizeMachineObject prize)
	{
		string[] value = prize.GetPrize().Split(':');
		Serializer.PlayerDataObject playerData = SingletonBase<GameManager>.Instance.PlayerData;
		switch (prize.PrizeType)
		{
			case PrizeMachineObject.PrizeMachinePrizeType.List:
				foreach (PrizeMachineObject item in ((PrizeMachineComposite)prize).ListOfPrizeObjects)
				{
					GivePrize(item);
				}
				break;
			case PrizeMachineObject.PrizeMachinePrizeType.Coin:
				SingletonBase<ResourceManager>.Instance.GiveCoins(int.Parse(value[1]), "Prize");
				break;
			case PrizeMachineObject.PrizeMachinePrizeType.Character:
				SingletonBase<GameManager>.Instance.AddItemToPlayersCollection(Utils.ItemType.Car, (int)Enum.Parse(typeof(CarID), value[1]), false);
				break;
			case PrizeMachineObject.PrizeMachinePrizeType.Arena:
				SingletonBase<GameManager>.Instance.AddItemToPlayersCollection(Utils.ItemType.Level, (int)Enum.Parse(typeof(LevelID), value[1]), false);
				break;
			case PrizeMachineObject.PrizeMachinePrizeType.UpgradePoint:
				int character = (int)Enum.Parse(typeof(CarID), value[1]) - 1;
				int points;
				playerData.characterUpgradePoints.TryGetValue(character, out points);
				playerData.characterUpgradePoints[character] = points + int.Parse(value[2]);
				break;
			case PrizeMachineObject.PrizeMachinePrizeType.SkinPart:
				// The value is the skin id and the group joined, the key UnlockedParts holds.
				playerData.UnlockedParts.Add(value[1]);
				break;
		}
		SingletonBase<GameManager>.Instance.SaveGame();
	}

	private RarityIntTuple GetRandomPrize(List<RarityIntTuple> prizes)
	{
		Rarity rarity = GetRandomRarity();
		RarityIntTuple prize = prizes.Find(p => p.Rarity == rarity);
		return prize ?? prizes[0];
	}

	private Rarity GetRandomRarity()
	{
		int total = 0;
		foreach (RarityIntTuple weight in _rarityWeights)
		{
			total += weight.IntValue;
		}
		int roll = UnityEngine.Random.Range(0, total);
		foreach (RarityIntTuple weight in _rarityWeights)
		{
			if (roll < weight.IntValue)
			{
				return weight.Rarity;
			}
			roll -= weight.IntValue;
		}
		return Rarity.Common;
	}
}
