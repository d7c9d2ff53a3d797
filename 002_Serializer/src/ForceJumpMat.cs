using UnityEngine;

/// <summary>
/// A jump pad: a tyre on it knows the mat (TyreBehaviour.collidingWithJumpMat), and the car's jump
/// from it is pushed with the mat's force.
/// </summary>
public class ForceJumpMat : MonoBehaviour
{
    public float jumpForce = 2000f;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Tyre"))
        {
            TyreBehaviour tyre = other.GetComponent<TyreBehaviour>();
            if (tyre != null)
            {
                tyre.collidingWithJumpMat = this;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Tyre"))
        {
            TyreBehaviour tyre = other.GetComponent<TyreBehaviour>();
            if (tyre != null && tyre.collidingWithJumpMat == this)
            {
                tyre.collidingWithJumpMat = null;
            }
        }
    }
}
