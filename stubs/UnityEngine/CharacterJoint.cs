// Stand-in for Unity's engine: CharacterJoint, a holder of the joint's break force (no joint is simulated).
namespace UnityEngine
{
    public class CharacterJoint : Component
    {
        public float breakForce { get; set; } = Mathf.Infinity;
    }
}
