// Stand-in for UnityEngine.UI's Text (the Unity engine is not available here).
using System;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { m_HorizontalOverflow = value; }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set { m_VerticalOverflow = value; }
        }

        // Approximation: every character is fontSize wide; the widest line counts.
        public virtual float preferredWidth
        {
            get
            {
                int widest = 0;
                foreach (string line in Lines())
                {
                    widest = Math.Max(widest, line.Length);
                }
                return widest * m_FontSize;
            }
        }

        // Approximation: lines × fontSize, lines wrapping at the rect width when horizontalOverflow is Wrap.
        public virtual float preferredHeight
        {
            get
            {
                // With no RectTransform the width is 0, which turns wrapping off.
                float width = rectTransform != null ? rectTransform.sizeDelta.x : 0f;
                int lines = 0;
                foreach (string line in Lines())
                {
                    float lineWidth = line.Length * m_FontSize;
                    if (m_HorizontalOverflow == HorizontalWrapMode.Wrap && width > 0f && lineWidth > width)
                    {
                        // For example, 10 characters at size 14 in a 100-wide rect give 140 / 100,
                        // rounded up to 2 lines, so the height is 28; Unity measures real glyphs
                        // instead.
                        lines += (int)Math.Ceiling(lineWidth / width);
                    }
                    else
                    {
                        lines++;
                    }
                }
                return lines * m_FontSize;
            }
        }

        private string[] Lines()
        {
            return m_Text.Length == 0 ? new string[0] : m_Text.Split('\n');
        }
    }
}
