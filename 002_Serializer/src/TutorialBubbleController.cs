using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's speech bubble: it types a message out a letter at a time and tells when the
/// whole message shows.
/// </summary>
public class TutorialBubbleController : MonoBehaviour
{
	public delegate void MessageComplete();

	public event MessageComplete OnMessageComplete;

	[SerializeField]
	private Text _text;
	[SerializeField]
	private float _lettersPerSecond = 40f;

	private string _message = string.Empty;
	private float _shownLetters;
	private bool _writing;

	public void WriteText(string message)
	{
		_message = message;
		_shownLetters = 0f;
		_text.text = string.Empty;
		_writing = true;
	}

	private void Update()
	{
		if (!_writing)
		{
			return;
		}
		_shownLetters += Time.deltaTime * _lettersPerSecond;
		int letters = Mathf.Min((int)_shownLetters, _message.Length);
		_text.text = _message.Substring(0, letters);
		if (letters == _message.Length)
		{
			_writing = false;
			if (OnMessageComplete != null)
			{
				OnMessageComplete();
			}
		}
	}
}
