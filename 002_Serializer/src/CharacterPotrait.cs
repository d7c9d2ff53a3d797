using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The portrait of the character being customised; player 2's faces the other way.
/// </summary>
public class CharacterPotrait : MonoBehaviour
{
	[SerializeField]
	private Image _image;
	[SerializeField]
	private PotraitEntry[] _potraits;

	public void Initialise(CarID character, bool isPlayer1)
	{
		for (int i = 0; i < _potraits.Length; i++)
		{
			if (_potraits[i].CharcterID == character)
			{
				_image.sprite = _potraits[i].Potrait;
				break;
			}
		}

		Vector3 scale = _image.transform.localScale;
		scale.x = Mathf.Abs(scale.x) * (isPlayer1 ? 1 : -1);
		_image.transform.localScale = scale;
	}
}
