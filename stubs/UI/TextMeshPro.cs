// Stand-in for TextMeshPro (TMPro): TMP_Text/TextMeshProUGUI text, style, colour, and a preferred height from its lines.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Strikethrough = 4
    }

    public abstract class TMP_Text : Graphic
    {
        // Line height as a multiple of the font size, and average glyph width, for the layout estimate
        private const float LineHeight = 1.2f;
        private const float CharWidth = 0.5f;

        [SerializeField]
        private float fontSize = 36;

        public string text = "";
        public FontStyles fontStyle;

        public void SetText(string sourceText) => text = sourceText;

        // Lines of the text: explicit line breaks, and wrapping at the RectTransform's width when it has one
        private int CountLines()
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            var rectTransform = transform as RectTransform;
            float width = rectTransform != null ? rectTransform.rect.width : 0;
            int charsPerLine = width > 0 ? Math.Max(1, (int)(width / (fontSize * CharWidth))) : int.MaxValue;
            int lines = 0;
            foreach (var line in text.Split('\n'))
            {
                lines += line.Length == 0 ? 1 : (line.Length - 1) / charsPerLine + 1;
            }
            return lines;
        }

        // Worked out from the current text each time it is read
        public float preferredHeight => CountLines() * fontSize * LineHeight;

        // Nothing to do ahead: preferredHeight is computed when read
        public void CalculateLayoutInputVertical()
        {
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
