/*
 * Keeps the colliders currently overlapping this object's trigger, so other code can ask
 * IsColliding about a specific one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarTriggerBehaviour : MonoBehaviour
{
    private List<Collider2D> _collider2Ds = new List<Collider2D>();

    public bool IsColliding(Collider2D collider) => _collider2Ds.Contains(collider);

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Walking backwards keeps indexes valid while removing destroyed entries and any earlier
        // copy of other, so each collider is listed once.
        for (int i = (_collider2Ds.Count - 1); i >= 0; --i)
        {
            if (_collider2Ds[i] == null || _collider2Ds[i] == other)
                _collider2Ds.RemoveAt(i);
        }
        _collider2Ds.Add(other);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        for (int i = (_collider2Ds.Count - 1); i >= 0; --i)
        {
            if (_collider2Ds[i] == null || _collider2Ds[i] == other)
                _collider2Ds.RemoveAt(i);
        }
    }
}
