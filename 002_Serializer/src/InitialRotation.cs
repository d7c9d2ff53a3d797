/*
 * At Start, gives the rigidbody a single impulse torque whose size and sign can be randomized.
 */
using UnityEngine;

public class InitialRotation : MonoBehaviour 
{
	public float torque;
	public bool randomizeTorque = true;
	public bool randomizeRotationDirection = true;

	void Start () 
	{
		if(randomizeTorque)
			torque = Random.Range(torque / 4, torque);

		if(randomizeRotationDirection) 
		{
			if(Random.value > 0.5)
			{
				GetComponent<Rigidbody2D>().AddTorque(torque, ForceMode2D.Impulse);
			}
			else
			{
				GetComponent<Rigidbody2D>().AddTorque(-torque, ForceMode2D.Impulse);
			}
		}
		else
			GetComponent<Rigidbody2D>().AddTorque(torque, ForceMode2D.Impulse);
	}
}
