// Stand-in for TextMesh Pro's TMP_Text: the shared base of the text components, holding the
// text, its colour and the word/line layout that TMP_TextUtilities reads (layout: see there).
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Text : Behaviour
    {
        private string m_text = "";
        private TMP_TextInfo m_info;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public virtual Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        /// <summary>Lines and words of the current text (rebuilt when the text changes).</summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_info == null || m_info.source != m_text)
                {
                    m_info = new TMP_TextInfo(m_text);
                }
                return m_info;
            }
        }
    }
}
