// Stand-in for Unity's engine: ParticleSystem, which keeps its settings (no particles are made).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public bool loop { get; set; } = true;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
