using System;
using UnityEngine;

/// <summary>
/// The player's coins and energy. A tournament round costs energy; spent energy comes back one
/// point per refill time of server time, up to the maximum, and only while the server time is
/// known. The energy booster halves the refill time and makes a round cost the booster cost.
/// </summary>
public class ResourceManager : SingletonBase<ResourceManager>
{
	[SerializeField]
	private int _tournamentCost = 10;

	[SerializeField]
	private int _minutesPerEnergy = 3;

	/// <summary>The energy a tournament round costs without a booster.</summary>
	public int GetTournamentCost
	{
		get { return _tournamentCost; }
	}

	/// <summary>Time until the next energy point as "m:ss"; empty while energy is full or the time is unknown.</summary>
	public string NextEnergyAddition
	{
		get
		{
			if (!EnergyRefills())
			{
				return string.Empty;
			}
			TimeSpan left = TimeToNextEnergy();
			return (int)left.TotalMinutes + ":" + left.Seconds.ToString("D2");
		}
	}

	/// <summary>Whole minutes, rounded up, until the next energy point; 0 while energy is full or the time is unknown.</summary>
	public int NextEnergyAdditionInMinutes
	{
		get { return EnergyRefills() ? (int)Math.Ceiling(TimeToNextEnergy().TotalMinutes) : 0; }
	}

	/// <summary>Time until the energy is full again; zero while it is full or the time is unknown.</summary>
	public TimeSpan TimeToFullEnergy
	{
		get
		{
			Serializer.PlayerDataObject playerData = SingletonBase<GameManager>.Instance.PlayerData;
			return EnergyRefills() ? TimeToNextEnergy() + TimeSpan.FromTicks(EnergyRefillTime.Ticks * (playerData.maxEnergy - playerData.energy - 1)) : TimeSpan.Zero;
		}
	}

	private int CurrentTournamentCost
	{
		get
		{
			return SingletonBase<BoosterManager>.Instance.IsBoosterActive(Boosters.Energy)
				? SingletonBase<DDDatabase>.Instance.AdData.EnergyBoosterCost
				: _tournamentCost;
		}
	}

	private TimeSpan EnergyRefillTime
	{
		get
		{
			TimeSpan refill = TimeSpan.FromMinutes(_minutesPerEnergy);
			return SingletonBase<BoosterManager>.Instance.IsBoosterActive(Boosters.Energy) ? TimeSpan.FromTicks(refill.Ticks / 2) : refill;
		}
	}

	/// <summary>Whether a tournament round can not be paid with the energy left.</summary>
	public bool HasLowEnergy()
	{
		return SingletonBase<GameManager>.Instance.PlayerData.energy < CurrentTournamentCost;
	}

	/// <summary>
	/// Pays a tournament round: true and the energy is spent (UsedEnergy), or false and nothing
	/// changes (NotEnoughEnergy).
	/// </summary>
	public bool TryToUseTournamentEnergy()
	{
		Serializer.PlayerDataObject playerData = SingletonBase<GameManager>.Instance.PlayerData;
		int cost = CurrentTournamentCost;
		if (playerData.energy < cost)
		{
			DDSportsEventManager.AddSportsEvent(DDSportsResourceEvents.NotEnoughEnergy, cost);
			return false;
		}
		// The refill time counts from the moment full energy is first spent.
		if (playerData.energy >= playerData.maxEnergy)
		{
			playerData.lastEnergyGiven = SingletonBase<TimeManager>.Instance.GetServerTime();
		}
		playerData.energy -= cost;
		SingletonBase<GameManager>.Instance.SaveGame();
		DDSportsEventManager.AddSportsEvent(DDSportsResourceEvents.UsedEnergy, cost);
		DDSportsEventManager.AddSportsEvent(DDSportsResourceEvents.EnergyUpdated, playerData.energy);
		return true;
	}

	public void GiveCoins(int amount, string source)
	{
		SingletonBase<GameManager>.Instance.PlayerData.coins += amount;
		SingletonBase<GameManager>.Instance.AddCoins(amount);
		SingletonBase<GameManager>.Instance.GotIncomeFromSource(amount, source);
	}

	/// <summary>Adds the energy as it is, even past the maximum (rewards and packs).</summary>
	public void GiveRawEnergy(int amount, string source)
	{
		SingletonBase<GameManager>.Instance.PlayerData.energy += amount;
		SingletonBase<GameManager>.Instance.SaveGame();
		Debug.Log("Energy +" + amount + " from " + source);
		DDSportsEventManager.AddSportsEvent(DDSportsResourceEvents.EnergyUpdated, SingletonBase<GameManager>.Instance.PlayerData.energy);
	}

	private void Update()
	{
		if (SingletonBase<GameManager>.Instance.PlayerData == null || !SingletonBase<TimeManager>.Instance.IsOnline)
		{
			return;
		}
		Serializer.PlayerDataObject playerData = SingletonBase<GameManager>.Instance.PlayerData;
		DateTime now = SingletonBase<TimeManager>.Instance.GetServerTime();
		if (playerData.energy >= playerData.maxEnergy)
		{
			return;
		}
		TimeSpan refill = EnergyRefillTime;
		long points = (now - playerData.lastEnergyGiven).Ticks / refill.Ticks;
		if (points <= 0)
		{
			return;
		}
		int added = (int)Math.Min(points, playerData.maxEnergy - playerData.energy);
		playerData.energy += added;
		// A full bar restarts the refill time from the next spend; otherwise the part of a refill
		// already waited carries over.
		playerData.lastEnergyGiven = playerData.energy >= playerData.maxEnergy ? now : playerData.lastEnergyGiven.AddTicks(refill.Ticks * added);
		SingletonBase<GameManager>.Instance.SaveGame();
		DDSportsEventManager.AddSportsEvent(DDSportsResourceEvents.EnergyUpdated, playerData.energy);
	}

	private bool EnergyRefills()
	{
		return SingletonBase<TimeManager>.Instance.IsOnline && SingletonBase<GameManager>.Instance.PlayerData.energy < SingletonBase<GameManager>.Instance.PlayerData.maxEnergy;
	}

	private TimeSpan TimeToNextEnergy()
	{
		TimeSpan left = SingletonBase<GameManager>.Instance.PlayerData.lastEnergyGiven + EnergyRefillTime - SingletonBase<TimeManager>.Instance.GetServerTime();
		return left < TimeSpan.Zero ? TimeSpan.Zero : left;
	}
}
