/*
 * Pulses this renderer's material alpha between minAlpha and 1, going one way every fadeDuration
 * seconds.
 */
using UnityEngine;

public class MaterialAlphaFade : MonoBehaviour 
{
	public float minAlpha;
	public float fadeDuration =1.0f;

	float _alpha;
	Renderer _renderer;
	Material _material;

	void Awake () 
	{
		_renderer = GetComponent<Renderer>();
		// Reading material gives this renderer its own copy.
		_material = _renderer.material;
	}
	
	void Update () 
	{
		float t = Mathf.PingPong(Time.time, fadeDuration)/fadeDuration;
		_alpha = Mathf.Lerp(minAlpha,1,t);

		Color c = _material.color;
		_material.color = new Color(c.r,c.g,c.b,_alpha);
	}
}
