/*
 * Tilts this object each frame by the device accelerometer reading, unless an axis step would land
 * its angle inside a blocked band. Update turns x tilt into a y rotation and y tilt into an x
 * rotation. Test works the same way on all three axes but feeds each axis into the same axis,
 * including z.
 */
using UnityEngine;

public class GyroAccelerometerTest : MonoBehaviour
{
    [SerializeField]
    private bool rotateX;
    [SerializeField]
    private bool rotateY;
    [SerializeField]
    private bool rotateZ;

    [SerializeField]
    private Vector2 MinMaxX;
    [SerializeField]
    private Vector2 MinMaxY;
    [SerializeField]
    private Vector2 MinMaxZ;

	// Update is called once per frame
	void Update ()
    {
        var rotationAdd = Vector3.zero;

        if(rotateX)
        {
            rotationAdd.y = Input.acceleration.x;
        }

        if (rotateY)
        {
            rotationAdd.x = Input.acceleration.y;
        }

        // The would-be angle is checked before rotating. The loops below only pull values above
        // 360 back down.
        var targetRotation = this.transform.localEulerAngles + rotationAdd;

        while (targetRotation.x > 360)
        {
            targetRotation.x -= 360;
        }

        while (targetRotation.y > 360)
        {
            targetRotation.y -= 360;
        }

        Debug.Log("Final: " + targetRotation.ToString("0.000000"));

        // The step is dropped when the angle falls strictly between MinMaxX.y and MinMaxX.x. With
        // MinMaxX = (300, 60), an angle of 100 is blocked, while 30 or 330 pass.
        if(targetRotation.x > MinMaxX.y && targetRotation.x < MinMaxX.x)
        {
            rotationAdd.x = 0;
        }

        if (targetRotation.y > MinMaxY.y && targetRotation.y < MinMaxY.x)
        {
            rotationAdd.y = 0;
        }

        transform.Rotate(rotationAdd);
	}

    private void Test()
    {
        var rotationAdd = Vector3.zero;

        if (rotateX)
        {
            rotationAdd.x = Input.acceleration.x;
        }

        if (rotateY)
        {
            rotationAdd.y = Input.acceleration.y;
        }

        if (rotateZ)
        {
            rotationAdd.z = Input.acceleration.z;
        }

        var targetRotation = this.transform.localEulerAngles + rotationAdd;

        while (targetRotation.x > 360)
        {
            targetRotation.x -= 360;
        }

        while (targetRotation.y > 360)
        {
            targetRotation.y -= 360;
        }

        while (targetRotation.z > 360)
        {
            targetRotation.z -= 360;
        }

        Debug.Log("Final: " + targetRotation.ToString("0.000000"));

        if (targetRotation.x > MinMaxX.y && targetRotation.x < MinMaxX.x)
        {
            rotationAdd.x = 0;
        }

        if (targetRotation.y > MinMaxY.y && targetRotation.y < MinMaxY.x)
        {
            rotationAdd.y = 0;
        }

        if (targetRotation.z > MinMaxZ.y && targetRotation.z < MinMaxZ.x)
        {
            rotationAdd.z = 0;
        }

        transform.Rotate(rotationAdd);
    }
}
