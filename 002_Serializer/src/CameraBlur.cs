/*
 * Asks the game manager on Start whether this device can handle a full-screen blur.
 */
using UnityEngine;

public class CameraBlur : MonoBehaviour {
	
	void Start () 
	{
		if (GameManager.Instance.DeviceCanHandleFullScreenBlur()) {
		}

	}
}
