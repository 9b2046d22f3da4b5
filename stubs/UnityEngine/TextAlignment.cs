// Stand-in for Unity's engine: how lines of text line up, and which point of a text its position names.
namespace UnityEngine
{
    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}
