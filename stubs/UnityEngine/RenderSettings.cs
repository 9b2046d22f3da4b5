// Stand-in for Unity's engine: RenderSettings, the scene's fog and ambient settings (nothing is drawn).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
        public static Color ambientSkyColor { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }
}
