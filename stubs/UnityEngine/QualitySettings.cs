// Stand-in for Unity's engine: QualitySettings, the chosen graphics quality level (nothing is drawn).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level = 3;

        public static string[] names
        {
            get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
        }

        public static int GetQualityLevel()
        {
            return level;
        }

        // An index outside the list is clamped to its nearest end.
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }
}
