// Stand-in for Unity's engine: ForceMode, how a force given to a Rigidbody is applied.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }
}
