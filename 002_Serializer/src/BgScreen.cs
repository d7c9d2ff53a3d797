using UnityEngine;

/// <summary>
/// The camera of the backdrop's picture-in-picture screen: it keeps the followed transform in the
/// middle of its view.
/// </summary>
public class BgScreen : MonoBehaviour
{
    private Transform _target;

    public void FollowTransform(Transform target)
    {
        _target = target;
    }

    void LateUpdate()
    {
        if (_target == null)
        {
            return;
        }
        transform.position = new Vector3(_target.position.x, _target.position.y, transform.position.z);
    }
}
