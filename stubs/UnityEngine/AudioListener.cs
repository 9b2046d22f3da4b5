// Stand-in for Unity's engine: AudioListener, the ear of the scene, with the global pause and volume (nothing is heard).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        static bool paused;
        static float pausedSince;
        static float pausedTotal;

        public static float volume { get; set; } = 1f;

        // While paused, no AudioSource moves on through its clip.
        public static bool pause
        {
            get { return paused; }
            set
            {
                if (value == paused)
                    return;
                if (value)
                    pausedSince = Time.unscaledTime;
                else
                    pausedTotal += Time.unscaledTime - pausedSince;
                paused = value;
            }
        }

        // Unscaled seconds that have passed while audio was not paused: the clock sounds play by.
        internal static float audioTime
        {
            get { return (paused ? pausedSince : Time.unscaledTime) - pausedTotal; }
        }

        internal static void Reset()
        {
            paused = false;
            pausedSince = 0f;
            pausedTotal = 0f;
            volume = 1f;
        }
    }
}
