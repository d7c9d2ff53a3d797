/*
 * Passes each collision on this object to the linked Cowball's HeadCollision.
 */
using UnityEngine;

public class Cowballhead : MonoBehaviour {

    public Cowball CowballScript;

    void OnCollisionEnter2D(Collision2D collision)
    {
        CowballScript.HeadCollision(collision);
    }
}
