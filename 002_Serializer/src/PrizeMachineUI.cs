using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tournament's prize machine, played with the player's free spins. A spin uses one free
/// spin, draws one of the prize assets by weight and gives it; stateChangedDelegate tells when a
/// spin starts and when it has ended.
/// </summary>
public class PrizeMachineUI : MonoBehaviour
{
	public enum PrizeMachineStateChanged
	{
		Started,
		Ended
	}

	public delegate void StateChanged(PrizeMachineStateChanged state);

	public event StateChanged stateChangedDelegate;

	[SerializeField]
	private List<PrizeMachineObject> _prizes = new List<PrizeMachineObject>();
	[SerializeField]
	private Button _spinButton;
	[SerializeField]
	private Text _freeSpinsText;
	[SerializeField]
	private float _spinTime = 2f;

	private bool _spinning;

	private void Start()
	{
		if (_spinButton != null)
		{
			_spinButton.onClick.AddListener(OnClickSpin);
		}
	}

	/// <summary>Shows the free spins left; the machine can be spun while there are any.</summary>
	public void SetFreeSpins(int freeSpins)
	{
		if (_freeSpinsText != null)
		{
			_freeSpinsText.text = freeSpins.ToString();
		}
		if (_spinButton != null)
		{
			_spinButton.interactable = freeSpins > 0 && !_spinning;
		}
	}

	public void OnClickSpin()
	{
		if (_spinning || SingletonBase<GameManager>.Instance.PlayerData.freeSpins <= 0 || _prizes.Count == 0)
		{
			return;
		}
		StartCoroutine(SpinRoutine());
	}

	private IEnumerator SpinRoutine()
	{
		_spinning = true;
		SingletonBase<GameManager>.Instance.PlayerData.freeSpins--;
		SetFreeSpins(SingletonBase<GameManager>.Instance.PlayerData.freeSpins);
		RaiseStateChanged(PrizeMachineStateChanged.Started);
		PrizeMachineObject prize = DrawPrize();
		yield return new WaitForSeconds(_spinTime);
		SingletonBase<ContentProvider>.Instance.GivePrize(prize);
		SingletonBase<GameManager>.Instance.SaveGame();
		_spinning = false;
		SetFreeSpins(SingletonBase<GameManager>.Instance.PlayerData.freeSpins);
		RaiseStateChanged(PrizeMachineStateChanged.Ended);
	}

	private PrizeMachineObject DrawPrize()
	{
		int total = 0;
		foreach (PrizeMachineObject prize in _prizes)
		{
			total += prize.Weight;
		}
		int roll = Random.Range(0, total);
		foreach (PrizeMachineObject prize in _prizes)
		{
			if (roll < prize.Weight)
			{
				return prize;
			}
			roll -= prize.Weight;
		}
		return _prizes[_prizes.Count - 1];
	}

	private void RaiseStateChanged(PrizeMachineStateChanged state)
	{
		if (stateChangedDelegate != null)
		{
			stateChangedDelegate(state);
		}
	}
}
