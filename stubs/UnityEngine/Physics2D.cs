// Stand-in for the Unity engine's 2D physics, plain: bodies move by their velocity and gravity, and
// boxes report when they begin to touch (see Engine.Physics).
namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public bool simulated = true;

        // A force acts over one frame; an impulse changes the velocity at once (mass 1).
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity = velocity + force * (mode == ForceMode2D.Force ? Time.deltaTime : 1);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            angularVelocity += torque * (mode == ForceMode2D.Force ? Time.deltaTime : 1);
        }
    }

    /// <summary>A box of the given size around its object's position.</summary>
    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}
