// Stand-in for the Unity engine (plain, see README): 2D physics. Bodies, colliders and joints keep
// their velocity, forces and settings; nothing is simulated, and with no physics world the queries
// find nothing. Collision messages are only sent when code calls them.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }

    public enum RigidbodyConstraints2D { None = 0, FreezeAll = 7 }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public RigidbodyConstraints2D constraints { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }

        // The body's pose is its transform's.
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.eulerAngles = new Vector3(0f, 0f, value); } }

        // Forces accumulated since the last fixed step (none is stepped).
        public Vector2 totalForce { get; set; }
        public float totalTorque { get; set; }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else totalForce += force;
        }

        public void AddRelativeForce(Vector2 relativeForce) { AddRelativeForce(relativeForce, ForceMode2D.Force); }
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode) { AddForce(transform.TransformDirection(relativeForce), mode); }

        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            // This stub divides an impulse torque by mass. Unity's 2D physics divides an angular
            // impulse by the body's rotational inertia, so the two differ for any body whose
            // inertia does not equal its mass.
            if (mode == ForceMode2D.Impulse) angularVelocity += torque / mass * Mathf.Rad2Deg;
            else totalTorque += torque;
        }

        /// <summary>
        /// Here the move is immediate. In Unity, MovePosition moves the body during the next
        /// physics update instead of setting the position at once.
        /// </summary>
        public void MovePosition(Vector2 position) { this.position = position; }
    }

    public class Collider2D : Behaviour
    {
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        // No contacts are simulated.
        public bool IsTouching(Collider2D collider) { return false; }
        public bool IsTouchingLayers() { return false; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public sealed class PhysicsMaterial2D : Object { }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = new Vector2[0];
    }

    public class Joint2D : Behaviour { }

    public struct JointSuspension2D
    {
        public float angle { get; set; }
    }

    public sealed class HingeJoint2D : Joint2D { }

    public sealed class WheelJoint2D : Joint2D
    {
        public JointSuspension2D suspension { get; set; }
    }

    // What a collision message carries; the stand-in's own code or a test fills it.
    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return new Collider2D[0]; }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) { return new Collider2D[0]; }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return new RaycastHit2D(); }
    }

    // The 3D collider, referenced by one 2D script.
    public class Collider : Component { }
}
