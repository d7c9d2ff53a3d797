/*
 * Swaps the 2D physics material of colliders while they overlap this trigger. On each physics step
 * in contact, a "Tyre" gets iceRubber and a "Football" gets icePuck. On leaving, the tyre gets
 * back its own original material and the football gets snowPuck. Other tags are ignored.
 */
using UnityEngine;

public class IceCollider : MonoBehaviour
{
    public PhysicsMaterial2D iceRubber;
    public PhysicsMaterial2D icePuck;
    public PhysicsMaterial2D snowPuck;
    private bool debugColorsEnabled = false;
    
    private void OnTriggerStay2D(Collider2D coll)
    {
        ColliderIsOnIce(coll);
    }

    private void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag.Equals("Tyre"))
        {
            // Each tyre keeps its own original material on TyreBehaviour, so exit restores that
            // rather than a shared default.
            coll.sharedMaterial = coll.GetComponent<TyreBehaviour>().originalTyreMaterial;
            if (debugColorsEnabled)
            {
                coll.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
            }
        }
        else if (coll.tag.Equals("Football"))
        {
            coll.sharedMaterial = snowPuck;
            if (debugColorsEnabled)
            {
                coll.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
            }
        }
    }

    private void ColliderIsOnIce(Collider2D coll)
    {
        if (coll.tag.Equals("Tyre"))
        {
            coll.sharedMaterial = iceRubber;
            if (debugColorsEnabled)
            {
                coll.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0);
            }
        }
        else if (coll.tag.Equals("Football"))
        {
            coll.sharedMaterial = icePuck;
            if (debugColorsEnabled)
            {
                coll.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0);
            }
        }
    }
}
