/*
 * Cycles through the child Images, one at a time, as a crossfade. Every blinkTime seconds the next
 * image becomes current and the one before the previous is hidden. During the first fadeTime of
 * each step, the current image fades from 0 to 1 while the previous one fades from 1 to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChildBlinker : MonoBehaviour
{
	protected Image[] _images;
	private int _currentIndex;
	private int _previousIndex;
	private float _currentOpacity;
	private float _previousOpacity;

	public float blinkTime = 0.1f;
	public float fadeTime = 0.02f;

	private float _timer = 0;

	void Start()
	{
		_images = GetComponentsInChildren<Image>();
		if( _images == null )
			return;

		foreach( Image img in _images )
		{
			img.enabled = false;
		}

		// Image 0 is shown first, and previous starts at the last index, so the first step hides
		// the last image and moves to index 1.
		_previousIndex = _images.Length - 1;
		_images[_currentIndex].enabled = true;
	}
		
	void Update ()
	{
		_timer -= Time.deltaTime;
		if (_timer <= 0)
		{			
			// Adding to the timer instead of resetting it carries leftover time forward, so steps
			// do not drift.
			_timer += blinkTime;
			
			_images[_previousIndex].enabled = false;
			
			_previousIndex = _currentIndex;
			
			_currentIndex++;
			if( _currentIndex >= _images.Length )
				_currentIndex = 0;
			
			Image img = _images[_currentIndex];
			img.enabled = true;
			img.color = new Color(img.color.r, img.color.g, img.color.b, 0.0f);
		}

		// With blinkTime 0.1 and fadeTime 0.02, a timer of 0.1 gives 0, 0.09 gives 0.5, and 0.08
		// or below gives 1.
		float newOpacity = Mathf.Clamp((blinkTime - _timer)/fadeTime, 0.0f, 1.0f);

		Image cImg = _images[_currentIndex];
		cImg.color = new Color (cImg.color.r, cImg.color.g, cImg.color.b, newOpacity); 

		Image pImg = _images[_previousIndex];
		pImg.color = new Color (pImg.color.r, pImg.color.g, pImg.color.b, 1.0f - newOpacity); 
	}
}
