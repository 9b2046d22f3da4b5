namespace UnityEngine { public enum RenderingPath { UsePlayerSettings, VertexLit, Forward, DeferredLighting } }
