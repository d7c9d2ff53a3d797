using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The reward drone: it shows the coins the last mission awarded.
/// </summary>
public class DroneReward : MonoBehaviour
{
	[SerializeField]
	private Text _coinText;

	public void UpdateCoinTexts()
	{
		_coinText.text = SingletonBase<GameManager>.Instance.coinsAwardedFromMission.ToString();
	}
}
