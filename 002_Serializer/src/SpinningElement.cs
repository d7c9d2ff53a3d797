/*
 * Rotates this transform about its z axis every frame at _speed degrees per second.
 */
using UnityEngine;

public class SpinningElement : MonoBehaviour
{
    [SerializeField] private float _speed = 5;

    private Transform _transform;

	void Start ()
    {
        _transform = transform;
    }
	
	void Update ()
    {
        _transform.rotation *= Quaternion.Euler(0f, 0f, Time.deltaTime * _speed);
	}

}
