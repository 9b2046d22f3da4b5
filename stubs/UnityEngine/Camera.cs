// Stand-in for Unity's engine: Camera, a perspective view used for viewport projection (nothing is drawn).
using System;

namespace UnityEngine
{
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The enabled camera of an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Engine.cameras)
                    if (!camera.destroyed && camera.enabledFlag && camera.owner.CompareTag("MainCamera") && camera.owner.activeInHierarchy)
                        return camera;
                return null;
            }
        }

        // x and y in 0..1 across the view, z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
            float depth = local.z == 0f ? 1e-6f : local.z;
            float x = local.x / (depth * halfHeight * aspect) * 0.5f + 0.5f;
            float y = local.y / (depth * halfHeight) * 0.5f + 0.5f;
            return new Vector3(x, y, local.z);
        }

        // A screen pixel as x and y in 0..1 across the view; z is kept.
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }
}
