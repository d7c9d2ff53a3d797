/*
 * Drives one tyre. It tracks colliders in its trigger to report OnGround against the Ground and
 * FootballGoal tags, sets the tyre body's spin directly, and can switch its collider on or off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PracticeTyreBehaviour : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D _tyre;

    [SerializeField]
    private Collider2D _collider;

    private List<Collider2D> _triggerColliders = new List<Collider2D>();

    public bool OnGround
    {
        get
        {
            // Destroyed colliders compare equal to null in Unity and are purged first, so the tag
            // checks below never touch a dead object.
            for (int i = (_triggerColliders.Count - 1); i >= 0; --i)
            {
                if (_triggerColliders[i] == null)
                    _triggerColliders.RemoveAt(i);
            }

            for (int i = 0; i < _triggerColliders.Count; ++i)
            {
                if (_triggerColliders[i].CompareTag("Ground") || _triggerColliders[i].CompareTag("FootballGoal"))
                    return true;
            }
            return false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (_triggerColliders.Contains(other) == false)
            _triggerColliders.Add(other);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        _triggerColliders.Remove(other);
    }

    public void Rotate(float angularVelocity)
    {
        // A zero input returns early and leaves the current spin as it is, rather than stopping
        // the tyre.
        if (Math.Abs(angularVelocity) < float.Epsilon)
            return;

        _tyre.angularVelocity = angularVelocity;
    }

    public void SetColliderOnOff(bool onOff)
    {
        _collider.enabled = onOff;
    }
}
