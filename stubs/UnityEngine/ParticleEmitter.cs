// Stand-in for Unity's engine: ParticleEmitter (legacy), a holder of emission settings (no particles are made).
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
        public float minEmission { get; set; } = 10f;
        public float maxEmission { get; set; } = 10f;
        public float minEnergy { get; set; } = 3f;
    }
}
