/*
 * Sets an Image's fill from progress clamped to 0..1, so 1.3 shows a full bar. The Image is
 * fetched on first use and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentLoadingBar : MonoBehaviour {

	private Image _image;
	public void  UpdateBar (float progress)
	{
		if (_image == null) {
			_image = GetComponent<Image> ();
		}
		_image.fillAmount = Mathf.Clamp01 (progress);
	}
}
