// Stand-in for Unity's 2D physics types (UnityEngine): bodies, colliders and joints keep their values; nothing is simulated.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        // The body's position is its object's position.
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        // The body's rotation is its object's angle about Z, in degrees.
        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }

        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;

        public void MoveRotation(float angle) { rotation = angle; }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
    }

    public class AnchoredJoint2D : Behaviour
    {
        public Vector2 anchor { get; set; }
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; }
    }

    public static class Physics2D
    {
        // Nothing is hit: there are no physics shapes.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default(RaycastHit2D);
    }
}
