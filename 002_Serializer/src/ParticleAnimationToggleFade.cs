/*
 * Switches the particle start color alpha between minAlpha and maxAlpha according to the parent
 * car's input. The color is written only when the alpha actually changes.
 */
using UnityEngine;

/// <summary>
/// Particle animation toggle fade.
/// </summary>
public class ParticleAnimationToggleFade : MonoBehaviour 
{
	public bool toggleOnlyForward;
	ParticleSystem _particleSystem;
	float _alpha;
	CarBehavior _car;
	[Range (0,1)]
	public float minAlpha = 0.2f;
	[Range (0,1)]
	public float maxAlpha = 1.0f;

	void Start () 
	{
		_car = GetComponentInParent<CarBehavior>();
		_particleSystem = GetComponent<ParticleSystem>();
		
		// _alpha begins at 0, so low input writes nothing until the alpha has first been raised.
		_particleSystem.startColor = new Color(1,1,1,minAlpha);
	}

	void Update () 
	{
		// With toggleOnlyForward, player 1 raises the alpha only for input below -0.1 and other
		// players only for input above 0.1; otherwise input past 0.1 in either direction does.
		if(toggleOnlyForward)
		{
			float input = _car.Input;

			if(_car.GetPlayer()==1)
			{
				if(input<-0.1)
				{
					if(_alpha<maxAlpha)
					{
						_alpha = maxAlpha;
						_particleSystem.startColor = new Color(1,1,1,_alpha);
					}
				}
				else
				{
					if(_alpha>minAlpha)
					{
						_alpha = minAlpha;
						_particleSystem.startColor = new Color(1,1,1,_alpha);
					}
				}
			}
			else
			{
				if(input>0.1)
				{
					if(_alpha<maxAlpha)
					{
						_alpha = maxAlpha;
						_particleSystem.startColor = new Color(1,1,1,_alpha);
					}
				}
				else
				{
					if(_alpha>minAlpha)
					{
						_alpha = minAlpha;
						_particleSystem.startColor = new Color(1,1,1,_alpha);
					}
				}
			}
		}
		else
		{
			if(_car.Input<-0.1 || _car.Input > 0.1)
			{
				if(_alpha<maxAlpha)
				{
					_alpha = maxAlpha;
					_particleSystem.startColor = new Color(1,1,1,_alpha);
				}
			}
			else
			{
				if(_alpha>minAlpha)
				{
					_alpha = minAlpha;
					_particleSystem.startColor = new Color(1,1,1,_alpha);
				}
			}
		}
	}
}
