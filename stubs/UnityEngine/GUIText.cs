// Stand-in for Unity's engine: GUIText, a screen text placed by its transform in viewport space (nothing is drawn).
using System;

namespace UnityEngine
{
    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        // 0 means the font's own size.
        public int fontSize { get; set; }
        public Font font { get; set; }
        public TextAlignment alignment { get; set; } = TextAlignment.Left;
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;

        const int DefaultFontSize = 16;

        // The pixels the text covers on the screen (origin bottom-left), estimated with glyphs
        // half as wide as the font size and lines 1.15 times as tall.
        public Rect GetScreenRect()
        {
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (string line in lines)
                longest = Math.Max(longest, line.Length);
            float size = fontSize > 0 ? fontSize : DefaultFontSize;
            float width = longest * size * 0.5f;
            float height = lines.Length * size * 1.15f;
            Vector3 viewport = transform.position;
            float px = viewport.x * Screen.width;
            float py = viewport.y * Screen.height;
            int column = (int)anchor % 3;
            int row = (int)anchor / 3;
            return new Rect(px - width * column / 2f, py - height * (2 - row) / 2f, width, height);
        }
    }
}
