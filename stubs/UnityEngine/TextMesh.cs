// Stand-in for Unity's engine: TextMesh, a text shown in the 3-D scene (nothing is drawn).
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
    }
}
