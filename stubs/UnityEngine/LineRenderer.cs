// Stand-in for Unity's engine: LineRenderer, which keeps its points and colours (nothing is drawn).
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        Color startColor = Color.white;
        Color endColor = Color.white;

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index " + index + " out of bounds");
                return;
            }
            positions[index] = position;
        }
    }
}
