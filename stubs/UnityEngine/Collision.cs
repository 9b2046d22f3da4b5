// Stand-in for Unity's engine: Collision and ContactPoint, what OnCollisionEnter/Stay/Exit receive.
namespace UnityEngine
{
    /// <summary>
    /// Only the point is kept here; Unity's ContactPoint also gives the normal and both colliders.
    /// </summary>
    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public GameObject gameObject { get { return (object)rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public ContactPoint[] contacts { get; internal set; }
    }
}
