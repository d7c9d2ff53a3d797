/*
 * Shows or hides a renderer based on the parent car's input. It uses the same 0.1 dead zone and
 * forward-only rule as the alpha toggles, but switches instantly instead of fading.
 */
using UnityEngine;

public class ToggleRendererEffect : MonoBehaviour {
	public bool toggleOnlyForward;
	CarBehavior _car;
	Renderer _renderer;

	/// <summary>
	/// References are fetched in Start, so Update must not run before the first frame.
	/// </summary>
	void Start () {
		_car = GetComponentInParent<CarBehavior>();
		_renderer = GetComponent<Renderer>();
	}

	void Update () {

		float input = _car.Input;

		if (toggleOnlyForward) {
			if(_car.GetPlayer() == 1)
			{
				if(input < -0.1)
				{
					
					// The flag is written only when its value actually changes.
					if(_renderer.enabled == false)
						_renderer.enabled = true;
				}
				else
				{
					if(_renderer.enabled == true)
						_renderer.enabled = false;

				}
				
			}
			else
			{
				if(input > 0.1)
				{
					if(_renderer.enabled == false)
						_renderer.enabled = true;
				}
				else
				{
					if(_renderer.enabled == true)
						_renderer.enabled = false;
					
				}
			}
			
		} else {
			if(input < -0.1f || input > 0.1f)
			{
				if(_renderer.enabled == false)
					_renderer.enabled = true;
			}
			else
			{
				if(_renderer.enabled == true)
					_renderer.enabled = false;
				
			}
		}
	}
}
