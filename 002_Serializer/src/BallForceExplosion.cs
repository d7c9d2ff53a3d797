using UnityEngine;

public class BallForceExplosion : MonoBehaviour {
	public GameObject explosionPrefab;
	public float explosionRadius; //this explosion will affect everything in a certain radius
	
	/// <param name="explosionForce">This force is used the calculate the final AddForce</param>
	public void ForceExplode(float explosionForce) {
		GameObject newExplosionFX = null;
		//use explosion prefab
		if (explosionPrefab != null) {
			newExplosionFX = Instantiate(explosionPrefab, this.transform.position, Quaternion.identity) as GameObject;
		}

		//get all colliders that will be affected by the explosion
		Vector3 ballPos = this.transform.position;
		Collider2D[] colliders = Physics2D.OverlapCircleAll(ballPos, explosionRadius);

		//sort through colliders to find ones with rigidbodies
		foreach (Collider2D col in colliders) {
			Rigidbody2D rb = col.GetComponent<Rigidbody2D>();

			//if the collider is a part of a rigidbody, add force to it
			if (rb != null) {
				// Measured from this object to the body's position; a body right at the centre
				// starts with a zero direction and relies on the upward offset.
				Vector2 direction = rb.position - (Vector2)this.transform.position;

				float distance = direction.magnitude;

				// The upward offset of 40 tilts every push upwards, and more so for nearer bodies.
				direction = new Vector2(direction.x, direction.y + 40.0f);

				// Sets the length back to the original distance, so the length only affects
				// forceRatio.
				direction = direction.normalized * distance;

				// Within a length of 50 the divisor is fixed at 20; farther bodies get force that
				// falls off with distance.
				float forceRatio = direction.magnitude < 50 ? 20 : direction.magnitude;

				//make sure that the force added in the explosion will stay constant even if mass changes. 
				float calculatedForce = explosionForce * rb.mass / (Time.fixedDeltaTime / Utils.GlobalConstants.FixedDeltaTime) / forceRatio;

				Vector2 dir = direction.normalized * calculatedForce;

				//add the force to the rigidbody
				rb.AddForce(dir, ForceMode2D.Impulse);
			}
		}
		Debug.Log("Ball Froce Exploded");
	}
}
