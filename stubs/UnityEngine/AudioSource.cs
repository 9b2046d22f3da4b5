// Stand-in for Unity's engine: AudioSource, which plays a clip silently, keeping time through it.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }

        bool playing;
        // The audio clock's reading when the clip was at its start.
        float startAudioTime;

        // A source that is disabled, or on an inactive object, stops and does not start.
        // True from Play until the clip's length has passed (always, for a looping clip).
        public bool isPlaying
        {
            get
            {
                if (playing && !isActiveAndEnabled)
                    playing = false;
                if (!playing || clip == null)
                    return false;
                return loop || AudioListener.audioTime - startAudioTime < clip.length;
            }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled)
            {
                playing = false;
                return;
            }
            playing = true;
            startAudioTime = AudioListener.audioTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
