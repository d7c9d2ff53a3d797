using UnityEngine;

/// <summary>
/// On the helmet of a car of the older match stack (its child tagged "Helmet"): whatever hits the
/// helmet is told to the car.
/// </summary>
public class HelmetBehaviour : MonoBehaviour
{
	void OnCollisionEnter2D(Collision2D collision)
	{
		GetComponentInParent<CarBehavior>().HelmetHit(gameObject);
	}
}
