/*
 * Reports OnGround as true while any collider inside this object's trigger has the Ground or
 * FootballGoal tag, tracking entries and exits in a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundHelper : MonoBehaviour
{
    private List<Collider2D> _triggerColliders = new List<Collider2D>();

    public bool OnGround
    {
        get
        {
            foreach (Collider2D collider in _triggerColliders)
            {
                if (collider.CompareTag("Ground") || collider.CompareTag("FootballGoal"))
                    return true;
            }
            return false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // This check keeps a collider from being listed twice if it enters again before leaving.
        if (_triggerColliders.Contains(other) == false)
            _triggerColliders.Add(other);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        _triggerColliders.Remove(other);
    }
}
