/*
 * Halves the velocity of any collider tagged Football when it enters this trigger.
 */
using UnityEngine;

public class BallDampener : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Football")
        {
           other.attachedRigidbody.velocity = other.attachedRigidbody.velocity * 0.5f;
        }
    }
}
