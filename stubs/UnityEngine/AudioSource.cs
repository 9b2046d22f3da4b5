// Stand-in for Unity's engine: AudioSource, which plays a clip silently, keeping time through it.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }

        bool playing;
        bool pausedByScript;
        // The audio clock's reading when the clip was at its start, or, while paused, the position reached.
        float startAudioTime;
        float pausedPosition;

        float position
        {
            get { return pausedByScript ? pausedPosition : AudioListener.audioTime - startAudioTime; }
        }

        // A source that is disabled, or on an inactive object, stops and does not start.
        // True from Play until the clip's length has passed (always, for a looping clip), except while paused.
        public bool isPlaying
        {
            get
            {
                if (playing && !isActiveAndEnabled)
                    playing = false;
                if (!playing || pausedByScript || clip == null)
                    return false;
                return loop || position < clip.length;
            }
        }

        // The playing position in seconds within the clip.
        public float time
        {
            get
            {
                if (!playing || clip == null)
                    return 0f;
                float at = position;
                if (loop)
                    return clip.length > 0f ? at % clip.length : 0f;
                return Mathf.Min(at, clip.length);
            }
            set
            {
                if (pausedByScript)
                    pausedPosition = value;
                else
                    startAudioTime = AudioListener.audioTime - value;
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
            pausedByScript = false;
            startAudioTime = AudioListener.audioTime;
        }

        public void Stop()
        {
            playing = false;
            pausedByScript = false;
        }

        public void Pause()
        {
            if (!playing || pausedByScript)
                return;
            pausedPosition = position;
            pausedByScript = true;
        }

        public void UnPause()
        {
            if (!pausedByScript)
                return;
            startAudioTime = AudioListener.audioTime - pausedPosition;
            pausedByScript = false;
        }
    }
}
