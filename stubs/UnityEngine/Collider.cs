// Stand-in for Unity's engine: Collider and its shapes, reduced to world-space boxes (a mesh is taken as its box).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if ((object)body != null)
                        return body;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 center, size;
                LocalBox(out center, out size);
                return WorldBox(transform, center, size);
            }
        }

        // The shape as a box in the object's own space.
        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
        }

        // The world-space box around a local box: its centre carried over, its half-edges summed per axis.
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Vector3 ex = t.TransformVector(new Vector3(half.x, 0f, 0f));
            Vector3 ey = t.TransformVector(new Vector3(0f, half.y, 0f));
            Vector3 ez = t.TransformVector(new Vector3(0f, 0f, half.z));
            Vector3 extents = new Vector3(
                Math.Abs(ex.x) + Math.Abs(ey.x) + Math.Abs(ez.x),
                Math.Abs(ex.y) + Math.Abs(ey.y) + Math.Abs(ez.y),
                Math.Abs(ex.z) + Math.Abs(ey.z) + Math.Abs(ez.z));
            return new Bounds(t.TransformPoint(center), extents * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = this.size;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = Vector3.one * (radius * 2f);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        // The axis the capsule runs along: 0 = x, 1 = y, 2 = z.
        public int direction = 1;

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            float width = radius * 2f, length = Math.Max(height, width);
            size = new Vector3(direction == 0 ? length : width, direction == 1 ? length : width, direction == 2 ? length : width);
        }
    }

    public class MeshCollider : Collider
    {
        // No mesh is loaded here: the collider is the box the mesh would fill.
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public bool convex;

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = this.size;
        }
    }

    // A 2-D box in the object's x/y plane.
    public class BoxCollider2D : Behaviour
    {
        public Vector2 offset = Vector2.zero;
        public Vector2 size = Vector2.one;

        public bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return enabled && Math.Abs(local.x - offset.x) <= size.x * 0.5f && Math.Abs(local.y - offset.y) <= size.y * 0.5f;
        }
    }
}
