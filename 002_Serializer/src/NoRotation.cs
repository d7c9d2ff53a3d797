using UnityEngine;

public class NoRotation : MonoBehaviour
{
	// Update is called once per frame
	private void Update()
	{
		// Only the z angle is cleared each frame, so x and y rotation still follow the parent.
		var euler = transform.rotation.eulerAngles;
		euler.z = 0;
		transform.rotation = Quaternion.Euler(euler);
	}
}
