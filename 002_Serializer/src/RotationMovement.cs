/*
 * Spins the object about its own forward axis each frame, optionally in a random direction or
 * copying the speed of a given orbit component.
 */
using UnityEngine;

// ***** Bola rodando, eixo ao seu redor
public class RotationMovement : MonoBehaviour {

	[HideInInspector]
	public Transform _transform;
	public float speed;
	public bool randomizeDirection;
	public RotateAroundMovement parentMovement;
	public float multiplier = 1;

	void Awake()
	{
		_transform = GetComponent<Transform>();

		if(randomizeDirection)
		{
			int randInt = Random.Range(0, 2);
			if(randInt == 0)
			{
				speed = -speed;
			}
		}
	}

	void Start()
	{
		if(parentMovement != null)
		{
			// Start runs after Awake, so a parent's speed replaces any randomized sign.
			speed = parentMovement.speed;
		}
	}
	
	void Update () 
	{
		// Rotation match speed and real time
		_transform.Rotate(_transform.forward * speed * multiplier * Time.deltaTime);
	}
}
