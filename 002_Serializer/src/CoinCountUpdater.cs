using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin counter of the resource bar. Coins gained after CoinsAddedFrom fly from that place to
/// the coin icon and are counted as they land; without a place the count changes at once.
/// </summary>
public class CoinCountUpdater : CountUpdater
{
	[SerializeField]
	private Text CoinText;

	/// <summary>NaN marks that the next gain comes from no place on screen.</summary>
	private static Vector3 PositionCoinsAreComingFrom = new Vector3(float.NaN, float.NaN, float.NaN);

	/// <summary>Sets where the next coins gained fly from; NaN for nowhere.</summary>
	public static void CoinsAddedFrom(Vector3 position)
	{
		PositionCoinsAreComingFrom = position;
	}

	protected override int GetCurrentCount()
	{
		return SingletonBase<GameManager>.Instance.PlayerData.coins;
	}

	protected override bool CanStartUp()
	{
		GameManager gameManager = SingletonBase<GameManager>.Instance;
		return gameManager != null && gameManager.PlayerData != null;
	}

	protected override void StartUp()
	{
		SetText(currentCount);
	}

	protected override void GainedItems(int diff)
	{
		if (float.IsNaN(PositionCoinsAreComingFrom.x))
		{
			SetText(currentCount);
			QuareNex.SimpleTransformScaling(CoinText.transform, .5f, CurveOnChangeMore);
			return;
		}
		itemBuffer += diff;
		ParticleGenerator.CreateParticleAttraction(itemImage.transform, PositionCoinsAreComingFrom, diff, delegate
		{
			ItemAdded(1);
		});
		PositionCoinsAreComingFrom = new Vector3(float.NaN, float.NaN, float.NaN);
	}

	protected override void LostItems(int diff)
	{
		QuareNex.SimpleTransformScaling(CoinText.transform, .5f, CurveOnChangeLess);
		ResetBuffer();
		SetText(currentCount);
	}

	protected override void ItemAdded(int amount)
	{
		base.ItemAdded(amount);
		// Shows only the coins that have landed.
		SetText(currentCount - itemBuffer);
	}

	private void SetText(int amount)
	{
		CoinText.text = amount.ToString();
	}
}
