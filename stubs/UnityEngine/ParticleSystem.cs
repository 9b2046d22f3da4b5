// Stand-in for Unity's engine: ParticleSystem, which keeps its settings and whether it is playing (no particles are made).
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        public float startLifetime { get; set; } = 5f;
        public bool loop { get; set; } = true;

        bool playing;
        float playStartTime;

        public void Play()
        {
            playing = true;
            playStartTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        // A system that does not loop plays for its duration, and its last particles live startLifetime longer.
        public bool isPlaying
        {
            get { return playing && (loop || Time.time - playStartTime < duration + startLifetime); }
        }
    }
}
