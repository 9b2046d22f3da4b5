// Stand-in for Unity's engine: AudioClip, a named sound of a given length in seconds (no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }
}
