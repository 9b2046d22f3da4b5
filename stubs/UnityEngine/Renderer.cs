// Stand-in for Unity's engine: Renderer and MeshRenderer, which only keep whether they are shown (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }
}
