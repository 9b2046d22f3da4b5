// Stand-in for Unity's engine: QualitySettings, its level names (nothing is drawn, so a level changes nothing).
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static string[] names
        {
            get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
        }
    }
}
