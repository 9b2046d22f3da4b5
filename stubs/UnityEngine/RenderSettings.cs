// Stand-in for Unity's engine: RenderSettings, the scene's fog and ambient settings (nothing is drawn).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static Color ambientSkyColor { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);

        // The older name of the ambient colour: the same setting as ambientSkyColor.
        public static Color ambientLight
        {
            get { return ambientSkyColor; }
            set { ambientSkyColor = value; }
        }
    }
}
