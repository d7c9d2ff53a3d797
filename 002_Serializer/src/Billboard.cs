/*
 * Each frame after the other updates, turns this object so its forward axis points opposite the
 * assigned camera's forward, so it keeps facing that camera.
 */
using UnityEngine;

/// <summary>
/// Object transform looks at world camera
/// </summary>
public class Billboard : MonoBehaviour
{
    private Transform _myTransform;

    private Transform _cameraTransform;
    public Transform CameraTransform
    {
        get
        {
            return _cameraTransform;
        }

        set
        {
            _cameraTransform = value;
        }
    }

    private void Start()
    {
        _myTransform = transform;
    }

    private void LateUpdate()
    {
        // Nothing rotates until a camera has been assigned.
        if(_cameraTransform != null)
            _myTransform.forward = - _cameraTransform.forward;
    }
}
