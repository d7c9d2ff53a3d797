using UnityEngine;

/// <summary>
/// A ball with a cow's head: the head is a collider of its own (Cowballhead), whose hits count as
/// hits of the ball.
/// </summary>
public class Cowball : Football
{
    public void HeadCollision(Collision2D collision)
    {
        OnCollisionEnter2D(collision);
    }
}
