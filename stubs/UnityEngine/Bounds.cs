// Stand-in for Unity's engine: Bounds, an axis-aligned box in world space.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Bounds also has readable center and extents and a Contains test; this stub exposes
    /// only size, min and max.
    /// </summary>
    public struct Bounds
    {
        Vector3 centerValue;
        Vector3 extentsValue;

        public Bounds(Vector3 center, Vector3 size)
        {
            centerValue = center;
            extentsValue = size * 0.5f;
        }

        public Vector3 size { get { return extentsValue * 2f; } }
        public Vector3 min { get { return centerValue - extentsValue; } }
        public Vector3 max { get { return centerValue + extentsValue; } }

        public bool Intersects(Bounds other)
        {
            Vector3 a0 = min, a1 = max, b0 = other.min, b1 = other.max;
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 a0 = min, a1 = max;
            return new Vector3(Math.Clamp(point.x, a0.x, a1.x), Math.Clamp(point.y, a0.y, a1.y), Math.Clamp(point.z, a0.z, a1.z));
        }

        public float SqrDistance(Vector3 point)
        {
            return (ClosestPoint(point) - point).sqrMagnitude;
        }
    }
}
