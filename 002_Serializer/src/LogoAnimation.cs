/*
 * Pulses a UI element's size and tilts it, each driven by an easing curve sampled at scaled game
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class LogoAnimation : MonoBehaviour 
{
	private Vector2 _origSize;
	public float maxScale = 1.0f;
	public float minScale = 0.3f;
	public float scaleSpeed = 0.5f;
	public AnimationCurve scaleEasing;

	public float minRotation = -10.0f;
	public float maxRotation = 10.0f;
	public float rotationSpeed = 0.15f;
	public AnimationCurve rotationEasing;

	RectTransform _transform;
	Image _image;

	void Awake()
	{
		_transform = GetComponent<RectTransform>();
		_image = GetComponent<Image>();
		// The size the logo has at Awake, the base for scaling.
		_origSize = _transform.rect.size;
	}

	void Update () 
	{
		// Curve output maps into min..max: a value of 0.5 with the defaults gives scale 0.65 and
		// angle 0.
		float scale = scaleEasing.Evaluate(Time.time * scaleSpeed) * (maxScale - minScale) + minScale;
		float angle = rotationEasing.Evaluate(Time.time * rotationSpeed) * (maxRotation - minRotation) + minRotation;
		// Scaling sizeDelta rather than localScale resizes the rect itself.
		_transform.sizeDelta = _origSize * scale;
		_transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
	}
}
