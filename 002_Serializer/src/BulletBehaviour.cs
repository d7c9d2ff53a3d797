using UnityEngine;

/// <summary>
/// A shot of a turret car. Balls read its owner to know which player touched them last; it
/// disappears after its lifetime.
/// </summary>
public class BulletBehaviour : MonoBehaviour
{
    public CarBehavior owner;
    public float lifeTime = 3f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }
}
