// Stand-in for TextMeshPro's text components (TextMeshPro, TextMeshProUGUI): plain, no glyph layout or mesh.
using UnityEngine;

namespace TMPro
{
    // World-space text.
    public class TextMeshPro : MonoBehaviour
    {
        [SerializeField] private string m_text = "";

        public string text
        {
            get { return m_text; }
            set
            {
                if (m_text == value)
                {
                    return;
                }
                m_text = value;
                TMPro_EventManager.ON_TEXT_CHANGED(this);
            }
        }
    }

    // UI text on a Canvas: a Graphic, so it has its color and takes part in UI raycasts.
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        [SerializeField] private string m_text = "";

        public string text
        {
            get { return m_text; }
            set
            {
                if (m_text == value)
                {
                    return;
                }
                m_text = value;
                TMPro_EventManager.ON_TEXT_CHANGED(this);
            }
        }
    }
}
