using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "+N" label beside a coin counter: shown for a while when coins come in, then hidden.
/// </summary>
[RequireComponent(typeof(Text))]
public class ShowCoinUpdate : MonoBehaviour
{
	[SerializeField]
	private float _showTime = 1.5f;

	private float _timeLeft;

	public void Show(int amount)
	{
		GetComponent<Text>().text = "+" + amount;
		gameObject.SetActive(true);
		_timeLeft = _showTime;
	}

	public void Reset()
	{
		_timeLeft = 0f;
		GetComponent<Text>().text = string.Empty;
		gameObject.SetActive(false);
	}

	private void Update()
	{
		if (_timeLeft > 0f)
		{
			_timeLeft -= Time.deltaTime;
			if (_timeLeft <= 0f)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
