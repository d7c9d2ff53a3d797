/*
 * On any collision, pushes the sibling tagged Body with an impulse along its right vector. The
 * impulse is multiplied by the sibling's x scale, so a mirrored body is pushed the other way.
 */
using UnityEngine;

/// <summary>
/// Extra push force.
/// </summary>
public class ExtraPushForce : MonoBehaviour 
{
	Rigidbody2D _bodyRigidBody2D;
	Transform _bodyTransform;
	public float boostForce = 25000.0f;

	void Awake () 
	{
		Transform _parentTransform = transform.parent;
		
		foreach (Transform child in _parentTransform)
		{
			// If several siblings carry the tag, the last one found is used.
			if(child.CompareTag("Body"))
			{
				_bodyRigidBody2D = child.GetComponent<Rigidbody2D>();
				_bodyTransform = child.GetComponent<Transform>();
			}
		}
	}
	
	void OnCollisionEnter2D(Collision2D other)
	{
		if(_bodyRigidBody2D != null && _bodyTransform != null)
		{
			_bodyRigidBody2D.AddForce(_bodyTransform.localScale.x * _bodyTransform.right * boostForce, ForceMode2D.Impulse);	
			Debug.Log("B O O O O O O O O O O O O O O O O O O O S T !!!");
		}
	}
}
