// Stand-in for Unity's engine: Rigidbody, a body moved by its velocity (gravity, drag, forces); no collision response.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints = RigidbodyConstraints.None;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
                return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        // Pushes away from the point, weaker with distance, none beyond the radius; upwardsModifier lowers the point for the direction.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 here = transform.position;
            float distance = Vector3.Distance(here, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius)
                return;
            Vector3 direction = (here - (explosionPosition - new Vector3(0f, upwardsModifier, 0f))).normalized;
            if (direction == Vector3.zero)
                direction = Vector3.up;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(direction * (explosionForce * falloff), mode);
        }

        // Bodies never fall asleep here, so there is nothing to wake.
        public void WakeUp()
        {
        }

        // One fixed step of motion.
        internal void Integrate(float dt)
        {
            if (isKinematic)
                return;
            if (useGravity)
                velocity += Physics.gravity * dt;
            if (drag > 0f)
                velocity *= Math.Max(0f, 1f - drag * dt);
            // Only position constraints act here, because nothing turns the body, so the
            // FreezeRotation flags change nothing; in Unity they stop rotation.
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
            if (velocity != Vector3.zero)
                transform.position += velocity * dt;
        }
    }
}
