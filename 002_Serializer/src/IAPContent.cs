using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One item of a store pack or a prize: coins, energy, tickets and skins (each skin with all its
/// parts). IAPManager.GiveContent gives it.
/// </summary>
[Serializable]
public class IAPContent
{
	[SerializeField]
	private int _coins;

	[SerializeField]
	private int _energy;

	[SerializeField]
	private int _tickets;

	[SerializeField]
	private List<string> _skinIDs = new List<string>();

	public int Coins
	{
		get { return _coins; }
	}

	public int Energy
	{
		get { return _energy; }
	}

	public int Tickets
	{
		get { return _tickets; }
	}

	public List<string> SkinIDs
	{
		get { return _skinIDs; }
	}
}
