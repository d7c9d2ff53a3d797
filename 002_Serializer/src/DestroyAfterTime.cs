/*
 * Counts down a lifetime in Update or FixedUpdate, then destroys the object and, if one is set,
 * spawns a death effect at its position. SetTime and SetDeathEffect return this, so calls can be
 * chained.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyAfterTime : MonoBehaviour {

	[SerializeField]
	private bool UseFixedUpdate;
	[SerializeField]
	public float TimeToDestroy = 1f;
	 
	private float overrideTime = -1f;
	private float currentTime;

	GameObject DeathEffect;

	void OnEnable()
	{
		// A time given through SetTime is kept, so re-enabling restarts from it instead of from
		// TimeToDestroy.
		if (overrideTime > 0)
			currentTime = overrideTime;
		else
			currentTime = TimeToDestroy;
	}
	void Update () 
	{
		if(!UseFixedUpdate)
			UpdateTime (Time.deltaTime);
	}

	void FixedUpdate () 
	{
		if(UseFixedUpdate)
			UpdateTime (Time.fixedDeltaTime);
	}

	void UpdateTime(float delta)
	{
		currentTime -= delta;
		if (currentTime <= 0) 
		{
			Destroy (gameObject);
			if (DeathEffect != null) 
			{
				var eff = Instantiate (DeathEffect);
				eff.transform.position = transform.position;
			}
		}
	}

	public DestroyAfterTime SetTime(float time)
	{
		currentTime = time;
		overrideTime = time;
		return this;
	}

	public DestroyAfterTime SetDeathEffect(GameObject effect)
	{
		DeathEffect = effect;
		return this;
	}
}
