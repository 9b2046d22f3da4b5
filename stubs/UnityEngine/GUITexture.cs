// Stand-in for Unity's engine: GUITexture, a flat screen image placed by its transform in viewport space (nothing is drawn).
namespace UnityEngine
{
    public class GUITexture : Behaviour
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
    }
}
