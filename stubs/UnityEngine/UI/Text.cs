// Stand-in for Unity's UI Text: plain, not the engine (no font: widths are estimated from the font size).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        // The widest line: half the font size per character, a whole font size per CJK (full-width) character.
        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in m_Text.Split('\n'))
                {
                    float w = 0f;
                    foreach (char c in line)
                    {
                        w += c >= '\u2E80' ? m_FontSize : m_FontSize * 0.5f;
                    }
                    widest = System.MathF.Max(widest, w);
                }
                return widest;
            }
        }
    }
}
