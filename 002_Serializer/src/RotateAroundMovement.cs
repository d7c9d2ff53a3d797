using UnityEngine;
using UnityEngine.Networking;

public partial class RotateAroundMovement : MonoBehaviour 
{
	public Vector3 point;
	public float speed = 5f;
	public bool randomizeDirection = false;
	public float startingRotation = 0.0f;

	Transform _transform;

	void Awake()
	{
		// Direction is randomised only when no network client is active, so on clients the set
		// sign is kept and all machines turn the same way.
		if(!NetworkClient.active && randomizeDirection)
		{
			int randInt = Random.Range(0, 2);
			if(randInt == 0)
			{
				speed = -speed;
			}
		}

		_transform = GetComponent<Transform>();

		// The starting angle is applied once around point.
		_transform.RotateAround(point, Vector3.forward, startingRotation);
	}

	void Update () 
	{
		// Rotation match speed and real time
		_transform.RotateAround (point, Vector3.forward, speed * Time.deltaTime);  
	}
}
