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
        Strikethrough = 64
    }

    public abstract class TMP_Text : Graphic
    {
        // Line height as a multiple of the font size, and average glyph width, for the layout estimate
        public const float LineHeightFactor = 1.2f;
        public const float CharWidthFactor = 0.5f;

        [SerializeField]
        protected string m_text = "";
        [SerializeField]
        protected float m_fontSize = 36;
        [SerializeField]
        protected FontStyles m_fontStyle = FontStyles.Normal;

        private float m_preferredHeight;

        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? "";
        }

        public FontStyles fontStyle
        {
            get => m_fontStyle;
            set => m_fontStyle = value;
        }

        public void SetText(string sourceText) => text = sourceText;

        // Lines of the text: explicit line breaks, and wrapping at the RectTransform's width when it has one
        private int CountLines()
        {
            if (string.IsNullOrEmpty(m_text))
            {
                return 0;
            }
            var rectTransform = transform as RectTransform;
            float width = rectTransform != null ? rectTransform.rect.width : 0;
            int charsPerLine = width > 0 ? Math.Max(1, (int)(width / (m_fontSize * CharWidthFactor))) : int.MaxValue;
            int lines = 0;
            foreach (var line in m_text.Split('\n'))
            {
                lines += line.Length == 0 ? 1 : (line.Length - 1) / charsPerLine + 1;
            }
            return lines;
        }

        public float preferredHeight
        {
            get
            {
                CalculateLayoutInputVertical();
                return m_preferredHeight;
            }
        }

        public void CalculateLayoutInputVertical()
        {
            m_preferredHeight = CountLines() * m_fontSize * LineHeightFactor;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
